using UnityEngine;

public class MySelf_Pos : MonoBehaviour {
	public int i;
	public int j;
	// Use this for initialization
	void Start () {
		
	}
	/// <summary>
	/// Stores the grid position exactly as given, with no range check.
	/// </summary>
	public void setPos(int i,int j){
		this.i = i;
		this.j = j;
	}
}
