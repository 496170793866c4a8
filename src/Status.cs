using UnityEngine;

/// <summary>
/// The game's shared state, kept across scenes.
/// </summary>
public class Status {

	public static bool Fbossliving=false;
	public static int bosslife;
	public static string badTarget;
	public static bool[] eventCleared=new bool[14];
	public static bool Fgallery=false;
	private static int warmIndex=0;

	public static void NextLevel(string target){
		Application.LoadLevel(target);
	}

	/// <summary>
	/// 0 to 9 in turn, then 0 again, so successive worms turn differently.
	/// </summary>
	public static int BossWarmIndex(){
		int i=warmIndex;
		warmIndex=(warmIndex+1)%10;
		return i;
	}

}
