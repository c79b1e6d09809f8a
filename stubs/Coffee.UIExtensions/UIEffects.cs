// Stand-in for the UIEffect package (Coffee.UIExtensions): UIEffect (toggled on/off), UIShadow (effect colour) and
// UIShiny (shine sweep: duration, loop delay, location, playing). Plain state: nothing is drawn.
using UnityEngine;
using UnityEngine.EventSystems;

namespace Coffee.UIExtensions
{
	public class UIEffect : UIBehaviour { }

	public class UIShadow : UIBehaviour
	{
		[SerializeField] Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);

		public Color effectColor { get { return m_EffectColor; } set { m_EffectColor = value; } }
	}

	public class UIShiny : UIBehaviour
	{
		[SerializeField] float m_Duration = 1f;
		[SerializeField] float m_LoopDelay;
		[SerializeField] float m_Location;
		[SerializeField] bool m_Play;

		/// <summary>Seconds one sweep takes.</summary>
		public float duration { get { return m_Duration; } set { m_Duration = value; } }

		/// <summary>Seconds between two sweeps.</summary>
		public float loopDelay { get { return m_LoopDelay; } set { m_LoopDelay = value; } }

		/// <summary>Where the shine is along the graphic, 0 to 1.</summary>
		public float location { get { return m_Location; } set { m_Location = Mathf.Clamp01(value); } }

		public bool play { get { return m_Play; } set { m_Play = value; } }

		public void Play()
		{
			m_Location = 0f;
			m_Play = true;
		}
	}
}
