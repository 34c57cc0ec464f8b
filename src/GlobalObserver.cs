/*
 * Holds shared settings in one static instance; pType selects the sprites and clips that the piano
 * keys load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UniRx;

public class GlobalObserver 
{

	public static  GlobalObserver inst = new GlobalObserver(); 

	public int bearNumber;
	public TypePiano pType;
}


public enum TypePiano { p1, p2, p3, p4 };
public enum stringFormatLang { Russian, English};
