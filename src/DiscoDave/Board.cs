using UnityEngine;

namespace DiscoDave {
  public class Board : MonoBehaviour {
    /// <summary>
    /// The floor colours in CharacterColor order (Red, Yellow, Green, Blue); tiles and dancer share
    /// it.
    /// </summary>
    public static readonly Color[] Palette = { Color.red, Color.yellow, Color.green, Color.blue };

    [SerializeField]
    Tile _tilePrefab;
    [SerializeField]
    GameObject _coinPrefab;
    [SerializeField]
    SquareLight[] _lights;
    [SerializeField]
    ToneChanger _toneChanger;
    [SerializeField]
    AnimationCurve _pulseCurve;
    [SerializeField]
    int _lines = 5;
    [SerializeField]
    int _columns = 5;
    [SerializeField]
    float _spacing = 1f;
    [SerializeField]
    float _tilt;

    Tile[] _tiles;
    GameObject _coin;

    /// <summary>
    /// Tiles sit line by line, columns along x and lines along z, centred on the board. The lights'
    /// materials are read from their renderers, as their own Awake has not run yet.
    /// </summary>
    void Awake() {
      _tiles = new Tile[_lines * _columns];
      var materials = new Material[_tiles.Length + _lights.Length];
      for(int line = 0; line < _lines; line++) {
        for(int column = 0; column < _columns; column++) {
          int i = line * _columns + column;
          int colorIndex = Random.Range(0, Palette.Length);
          _tiles[i] = Instantiate(_tilePrefab);
          _tiles[i].Initialize(transform, line, column, colorIndex, Palette[colorIndex]);
          _tiles[i].transform.localPosition = new Vector3(
            (column - (_columns - 1) / 2f) * _spacing, 0, (line - (_lines - 1) / 2f) * _spacing);
          materials[i] = _tiles[i].GetComponentInChildren<Renderer>().material;
        }
      }
      for(int i = 0; i < _lights.Length; i++) {
        materials[_tiles.Length + i] = _lights[i].GetComponent<Renderer>().material;
      }
      _toneChanger.AddMaterials(materials);
      _coin = Instantiate(_coinPrefab, transform);
    }

    /// <summary>
    /// Null off the board.
    /// </summary>
    public Tile GetTile(int line, int column) {
      if(line < 0 || line >= _lines || column < 0 || column >= _columns)
        return null;
      return _tiles[line * _columns + column];
    }

    public Tile CentreTile {
      get { return GetTile(_lines / 2, _columns / 2); }
    }

    public Tile[] Tiles {
      get { return _tiles; }
    }

    public GameObject Coin {
      get { return _coin; }
    }

    public SquareLight[] Lights {
      get { return _lights; }
    }

    public ToneChanger ToneChanger {
      get { return _toneChanger; }
    }

    public AnimationCurve PulseCurve {
      get { return _pulseCurve; }
    }

    public float Tilt {
      get { return _tilt; }
    }
  }
}
