/*
 * Empty class whose only member is a constructor that calls object's constructor.
 */
using UnityEngine;

public class mFarmHouse : object {
	public mFarmHouse()
		: base()
	{

	}
}
