/*
 * Calls Init on Facade.Instance when this component's Awake runs.
 */
using UnityEngine;

namespace Assets.Scripts.LorleNex
{
		public class InitSDK: MonoBehaviour
		{
				void Awake ()
				{
						Facade.Instance.Init ();
				}
		}

}
