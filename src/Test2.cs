using UnityEngine;

/// <summary>
/// The game's sound player: music on one source, short sounds on the other.
/// </summary>
public class Test2 : MonoBehaviour
{
		public static Test2 Instance;
		public AudioSource Music_Source;
		public AudioSource Sound_Source;
		public AudioClip StartMusic;
		public AudioClip QZCJ;
		public AudioClip Click;
		public AudioClip Star;
		public AudioClip Money;
		public AudioClip Cut_rope;

		void Awake ()
		{
				Instance = this;
		}

		void Start ()
		{
				// GameControler starts with music on, so the menu music plays with the scene.
				if (GameControler.isMusicPlaying) {
						Play_StartMusic ();
				}
		}

		void PlayMusic (AudioClip clip)
		{
				Music_Source.clip = clip;
				Music_Source.Play ();
		}

		public void Play_StartMusic ()
		{
				PlayMusic (StartMusic);
		}

		public void Play_QZCJ ()
		{
				PlayMusic (QZCJ);
		}

		public void Stop_QZCJ ()
		{
				Music_Source.Stop ();
		}

		public void ButtonCLick ()
		{
				Sound_Source.PlayOneShot (Click);
		}

		public void Play_Star ()
		{
				Sound_Source.PlayOneShot (Star);
		}

		public void Play_Money ()
		{
				Sound_Source.PlayOneShot (Money);
		}

		public void Play_Cut_rope ()
		{
				Sound_Source.PlayOneShot (Cut_rope);
		}
}
