using System;
using System.Collections;
using System.Collections.Generic;
using FENBENOR;
using UnityEngine;

namespace DiscoDave {
  public class Game {
    const float BOUNCE_TIME = 1f;
    const float APEX = 0.5f;
    /// <summary>
    /// A move within this much of a bounce from the apex is on the beat.
    /// </summary>
    const float BEAT_WINDOW = 0.25f;
    const int MIN_COMBO = 2;

    public Action<GameStatus> OnScoreUpdate;
    public Action<GameStatus> OnComboUpdate;
    public Action<GameStatus> OnCoinUpdate;
    public Action<GameStatus> OnCharacterEvent;
    public Action<GameStatus> OnGameOver;

    Board _board;
    Coroutines _coroutines;
    DiscoAudio _audio;
    BoardSwipeSource _swipeSource;
    InteractionHandler _interactions;
    Coroutine _speedCoroutine;

    GameStatus _status = new GameStatus();
    Character _character;
    Tile _tile;
    Tile _coinTile;
    float _phase;
    float _startTime;
    bool _running;
    bool _paused;
    bool _moved;
    bool _hasTarget;
    int _targetIndex;
    bool _lastMoveOnBeat;
    int _comboTotal;

    public Game(Board board, Coroutines coroutines, DiscoAudio audio) {
      _board = board;
      _coroutines = coroutines;
      _audio = audio;
      _swipeSource = new BoardSwipeSource(board.Tilt);
      _interactions = new InteractionHandler(new Dictionary<string, Action<GameObject>> {
        { "Tile", OnTile },
        { "Coin", OnCoin }
      });
    }

    /// <summary>
    /// The dancer starts on the centre tile in his own colours with no target.
    /// </summary>
    public void Start(Character character, DiscoAudio audio) {
      _audio = audio;
      if(_character != null)
        UnityEngine.Object.Destroy(_character.gameObject);
      _character = character;
      _board.ToneChanger.FadeOut();

      foreach(var tile in _board.Tiles) {
        int colorIndex = UnityEngine.Random.Range(0, Board.Palette.Length);
        tile.SetColor(colorIndex, Board.Palette[colorIndex]);
      }
      foreach(var light in _board.Lights) {
        light.SetColor(Color.clear);
      }
      _tile = _board.CentreTile;
      MoveCoin();
      _character.transform.position = _tile.transform.position;

      _status = new GameStatus();
      _phase = 0;
      _moved = false;
      _hasTarget = false;
      _lastMoveOnBeat = false;
      _comboTotal = 0;
      _startTime = Time.time;
      _running = true;
      _character.Bounce(_phase);
      _audio.PlayGameMusic();
    }

    public void Update(Swipe swipe) {
      if(!_running)
        return;

      BoardSwipe boardSwipe = _swipeSource.Update(swipe);
      if(boardSwipe.HasValue && !_paused)
        Move(boardSwipe.Direction);

      float previous = _phase;
      _phase += Time.deltaTime / BOUNCE_TIME;
      if(previous < APEX && _phase >= APEX)
        SendEvent(CharacterEvent.DaveAtMaxHeight);
      if(_phase >= 1f) {
        _phase = Mathf.Repeat(_phase, 1f);
        Land();
      }
      _character.Bounce(_phase);
    }

    /// <summary>
    /// Stops a running speed change; pausing sets the time scale to 0 at once, and a paused round
    /// takes no moves until the next SetSpeed.
    /// </summary>
    public void SetPaused(bool paused) {
      _coroutines.StopCoroutine(_speedCoroutine);
      _paused = paused;
      Time.timeScale = paused ? 0 : 1;
    }

    public void SetSpeed(float speed, float duration) {
      _coroutines.StopCoroutine(_speedCoroutine);
      _paused = false;
      Tone(speed);
      _speedCoroutine = _coroutines.StartCoroutine(ChangeSpeed(speed, duration));
    }

    /// <summary>
    /// Heading to 0 tones the scene down; any other speed tones it back.
    /// </summary>
    void Tone(float speed) {
      if(speed == 0)
        _board.ToneChanger.FadeIn();
      else
        _board.ToneChanger.FadeOut();
    }

    IEnumerator ChangeSpeed(float speed, float duration) {
      float from = Time.timeScale;
      float t = 0;
      while(t < 1) {
        t = Mathf.Clamp01(t + Time.unscaledDeltaTime / duration);
        Time.timeScale = Mathf.Lerp(from, speed, t);
        yield return null;
      }
    }

    public void TriggerComboHint() {
      foreach(var tile in Neighbours()) {
        if(tile.ColorIndex == _targetIndex)
          tile.SetLight(true);
      }
      SwitchLights(SquareLight.LightState.HalfLit);
    }

    public void CloseComboHint() {
      foreach(var tile in _board.Tiles) {
        tile.SetLight(false);
      }
      SwitchLights(SquareLight.LightState.FullyLit);
    }

    public Vector3 GetCharacterPosition() {
      return _character.transform.position;
    }

    /// <summary>
    /// Moves one tile at once; a move off the board is ignored.
    /// </summary>
    void Move(Vector3 direction) {
      Tile tile = _board.GetTile(_tile.Line + Mathf.RoundToInt(direction.z), _tile.Column + Mathf.RoundToInt(direction.x));
      if(tile == null)
        return;

      _tile = tile;
      _moved = true;
      _lastMoveOnBeat = Mathf.Abs(_phase - APEX) <= BEAT_WINDOW;
      _character.transform.position = tile.transform.position;
      SendEvent(CharacterEvent.DaveMoved);
    }

    void Land() {
      SendEvent(CharacterEvent.DaveHitGround);

      var landed = new Queue<GameObject>();
      landed.Enqueue(_tile.gameObject);
      if(_coinTile == _tile)
        landed.Enqueue(_board.Coin);
      _interactions.Handle(landed);

      _lastMoveOnBeat = false;
    }

    /// <summary>
    /// Nothing is checked before the first move; the first landing after it picks the target.
    /// </summary>
    void OnTile(GameObject go) {
      if(!_moved)
        return;
      if(!_hasTarget) {
        PickTarget();
        return;
      }

      Tile tile = go.GetComponent<Tile>();
      if(tile.ColorIndex != _targetIndex) {
        EndRound();
        return;
      }

      long bonus = 0;
      if(_lastMoveOnBeat)
        SetCombo(_status.Combo + 1);
      else
        bonus = BankCombo();
      AddScore(1 + bonus);

      // The target changes before the flash, so the lights flash back to the new colour.
      PickTarget();
      tile.Pulsate(_board.PulseCurve);
      foreach(var light in _board.Lights) {
        light.Highlight();
      }
    }

    /// <summary>
    /// Skipped once the round has ended on this landing.
    /// </summary>
    void OnCoin(GameObject go) {
      if(!_running)
        return;

      _status.Coins++;
      OnCoinUpdate?.Invoke(_status);
      _audio.PlayCoinCollect();
      MoveCoin();
    }

    void EndRound() {
      long bonus = BankCombo();
      if(bonus > 0)
        AddScore(bonus);

      _running = false;
      _status.PlayLength = Time.time - _startTime;
      _board.ToneChanger.FadeIn();
      _audio.PlayMenuMusic();
      OnGameOver?.Invoke(_status);
    }

    /// <summary>
    /// Ends the streak and returns its value, which is 0 for a streak shorter than MIN_COMBO.
    /// </summary>
    long BankCombo() {
      int value = _status.Combo;
      if(value > 0)
        SetCombo(0);
      if(value < MIN_COMBO)
        return 0;

      _comboTotal += value;
      _status.ComboCount++;
      _status.ComboValueMax = Mathf.Max(_status.ComboValueMax, value);
      _status.ComboValueAvg = (float)_comboTotal / _status.ComboCount;
      return value;
    }

    void SetCombo(int combo) {
      _status.Combo = combo;
      OnComboUpdate?.Invoke(_status);
    }

    void AddScore(long points) {
      _status.PreviousScore = _status.Score;
      _status.Score += points;
      OnScoreUpdate?.Invoke(_status);
    }

    /// <summary>
    /// The colour of a random tile next to the dancer, so one move always reaches it.
    /// </summary>
    void PickTarget() {
      List<Tile> neighbours = Neighbours();
      _targetIndex = neighbours[UnityEngine.Random.Range(0, neighbours.Count)].ColorIndex;
      _hasTarget = true;

      _character.SetColor(Character.CharacterColor.Red + _targetIndex);
      foreach(var light in _board.Lights) {
        light.SetColor(Board.Palette[_targetIndex]);
      }
      SwitchLights(SquareLight.LightState.FullyLit);
    }

    List<Tile> Neighbours() {
      var result = new List<Tile>();
      foreach(var tile in new Tile[] {
        _board.GetTile(_tile.Line + 1, _tile.Column),
        _board.GetTile(_tile.Line - 1, _tile.Column),
        _board.GetTile(_tile.Line, _tile.Column + 1),
        _board.GetTile(_tile.Line, _tile.Column - 1)
      }) {
        if(tile != null)
          result.Add(tile);
      }
      return result;
    }

    void SwitchLights(SquareLight.LightState state) {
      foreach(var light in _board.Lights) {
        light.SwitchState(state);
      }
    }

    /// <summary>
    /// Puts the coin on a random tile other than the dancer's and its own.
    /// </summary>
    void MoveCoin() {
      Tile[] tiles = _board.Tiles;
      Tile tile;
      do {
        tile = tiles[UnityEngine.Random.Range(0, tiles.Length)];
      } while(tile == _tile || tile == _coinTile);
      _coinTile = tile;
      _board.Coin.transform.position = tile.transform.position;
    }

    void SendEvent(CharacterEvent characterEvent) {
      _status.CharacterEvent = characterEvent;
      OnCharacterEvent?.Invoke(_status);
    }
  }
}
