/*
 * Plays a randomly chosen sound name from one of three lists on enable, on disable, and on a
 * button click or explicit call. Names containing "<Group>" have the marker removed and are
 * resolved through SoundManager.LoadFromGroup. The volume passed is _Volume when _UseCustomVolume
 * is set, otherwise float.MaxValue.
 */
namespace Assets.NordeDor.Unity.Framework.MonoBehaviours {
    using System;
	using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.Events;

	public class SoundEffect : MonoBehaviour {

		public List<string> _OnEnableSounds = new List<string>();
		public List<string> _OnDisableSounds = new List<string>();
		public List<string> _OnEventSounds = new List<string>();
		public bool _UseCustomVolume;
		[Range(0.0f,1.0f)]
		public float _Volume;

		/// <summary>
		/// Hooks EventSound to the Button click only when this object has a Button.
		/// </summary>
		private void Start () {
			if ( GetComponent<Button> ()) {
				GetComponent<Button> ().onClick.AddListener ( EventSound);
			}
		}

		void OnEnable () {
			if ( _OnEnableSounds.Count > 0 ) {
				// Next(count) picks an index from 0 to count minus 1; empty or null entries are
				// skipped without playing anything.
				string sound = _OnEnableSounds[new System.Random().Next(_OnEnableSounds.Count)];
				if ( string.IsNullOrEmpty (sound) == false) {
					PlaySound (sound);
				}
			}
		}

		void OnDisable () {
			if ( _OnDisableSounds.Count > 0 ) {
				string sound = _OnDisableSounds[new System.Random().Next(_OnDisableSounds.Count)];
				if ( string.IsNullOrEmpty (sound) == false ) {
					PlaySound (sound);
				}
			}
		}

		public void EventSound () {
			if ( _OnEventSounds.Count > 0 ) {
				string sound = _OnEventSounds[new System.Random().Next(_OnEventSounds.Count)];
				if ( string.IsNullOrEmpty (sound) == false ) {
					PlaySound (sound);
				}
			}
		}

		void PlaySound (string efect ) {
			bool isGroup = efect.Contains ( "<Group>");
			if ( isGroup) {
				// For example, "<Group>hits" is looked up as the group "hits".
				SoundManager.PlaySFX ( SoundManager.LoadFromGroup ( efect.Replace ( "<Group>", "")), false, 0f, _UseCustomVolume ? _Volume : float.MaxValue);
			} else {
				SoundManager.PlaySFX ( efect, false, 0f, _UseCustomVolume ? _Volume : float.MaxValue);                
			}
		}

		/// <summary>
		/// Plays one sound from each list in the order event, enable, disable, and skips any list
		/// that is empty.
		/// </summary>
		public void Play () {
			EventSound ();
			OnEnable ();
			OnDisable ();
		}

		public void PlayOnEnable () {
			OnEnable ();
		}

		public void PlayOnDisable () {
			OnDisable ();
		}
	}
}
