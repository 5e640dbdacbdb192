/*
 * Decides when to offer the rate prompt: only while the player has not rated, and only once their
 * high score reaches the threshold given at construction.
 */
using System.Collections; using System.Collections.Generic; using UnityEngine;

namespace DiscoDave {
  public class DiscoRateUs {
    FENBENOR.RateUs _rate;
    PlayerProfile _playerProfile;
    int _highScore;

    public DiscoRateUs(FENBENOR.RateUs rate, PlayerProfile playerProfile, int highScore){
      _rate = rate;
      _highScore = highScore;
      _playerProfile = playerProfile;
    }

    public bool CanRateUs(){
      var hasNotRated = !_playerProfile.RatedUs;
      var highScoreEnough = _playerProfile.GetHighscore() >= _highScore;
      return hasNotRated && highScoreEnough;
    }

    public void HandleWantToRatedUs(){
      // The flag is set before redirecting, so CanRateUs returns false from then on.
      _playerProfile.RatedUs = true;
      _rate.Redirect();
    }
  }
}
