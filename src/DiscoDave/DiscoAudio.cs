using UnityEngine;

namespace DiscoDave
{
	/// <summary>
	/// Music loops on one source; effects play as one-shots on the other.
	/// </summary>
	public class DiscoAudio : MonoBehaviour
	{
		[SerializeField]
		private AudioSource _musicSource;

		[SerializeField]
		private AudioSource _effectsSource;

		[SerializeField]
		private AudioClip _menuMusic;

		[SerializeField]
		private AudioClip _gameMusic;

		[SerializeField]
		private AudioClip _winPrize;

		[SerializeField]
		private AudioClip _scoreTick;

		[SerializeField]
		private AudioClip _highScore;

		[SerializeField]
		private AudioClip _openingGift;

		[SerializeField]
		private AudioClip _coinCollect;

		public void PlayMenuMusic()
		{
			PlayMusic(_menuMusic);
		}

		public void PlayGameMusic()
		{
			PlayMusic(_gameMusic);
		}

		private void PlayMusic(AudioClip clip)
		{
			_musicSource.clip = clip;
			_musicSource.loop = true;
			_musicSource.Play();
		}

		public void PauseMusic(bool paused)
		{
			if (paused)
			{
				_musicSource.Pause();
			}
			else
			{
				_musicSource.UnPause();
			}
		}

		public void PlayWinPrize()
		{
			_effectsSource.PlayOneShot(_winPrize);
		}

		/// <summary>
		/// The pitch stays on the effects source, so later effects play at it too.
		/// </summary>
		public void PlayScoreTick(float pitch)
		{
			_effectsSource.pitch = pitch;
			_effectsSource.PlayOneShot(_scoreTick);
		}

		public void PlayHighScore()
		{
			_effectsSource.PlayOneShot(_highScore);
		}

		public void PlayOpeningGift()
		{
			_effectsSource.PlayOneShot(_openingGift);
		}

		public void PlayCoinCollect()
		{
			_effectsSource.PlayOneShot(_coinCollect);
		}
	}
}
