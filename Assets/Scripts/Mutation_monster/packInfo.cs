/// <summary>
/// Plain record for one pack: its id, purchase state and unlock cost.
/// </summary>
public class packInfo {
	public bool isPack;
	public bool packIsBuy;
	public int idLevel;
	public int idPack;
	public int starForUnLock;
}
