/*
 * Declares an empty kManager class with no members.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class kManager
{

}
