using UnityEngine;

public class GlobalObserver 
{

	/// <summary>
	/// This is a static plain object, not a component, so pType survives scene loads. Keys read it
	/// when they start.
	/// </summary>
	public static  GlobalObserver inst = new GlobalObserver(); 

	public int bearNumber;
	public TypePiano pType;
}
