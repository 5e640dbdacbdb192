namespace DiscoDave {
  public class GameStatus {
    public long Score { get; set; }
    public long PreviousScore { get; set; }
    public int Combo { get; set; }
    public int ComboCount { get; set; }
    public float ComboValueAvg { get; set; }
    public int ComboValueMax { get; set; }
    public int Coins { get; set; }
    /// <summary>
    /// Scaled seconds from Start to the round's end.
    /// </summary>
    public float PlayLength { get; set; }
    public CharacterEvent CharacterEvent { get; set; }
  }
}
