/*
 * Stores unlock states as PlayerPrefs integers keyed by name. GetUnlock returns 2 for a name never
 * stored, and Setunlock writes 0 by default and saves at once.
 */
using UnityEngine;

public class GameDate : MonoBehaviour
{

    public Unlocker UnlockerWin;

	public static GameDate inst;

	void Awake()
	{
		inst = this;
	}

	public int GetUnlock(string name)
	{
		if (PlayerPrefs.HasKey(name))
		{
			return PlayerPrefs.GetInt(name);
		}
		else
		{
			return 2;
		}
	}

	public void Setunlock(string name, int status = 0)
	{
		PlayerPrefs.SetInt(name, status);
		PlayerPrefs.Save();
	}

	void Update()
	{
	}
}
