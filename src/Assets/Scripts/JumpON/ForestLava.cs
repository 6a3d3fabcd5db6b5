/*
 * Opens and closes a pit through animator triggers. Opening sets IsPitOpen at once. Closing waits
 * 0.3 s through Invoke before clearing both IsPitOpen and PickupsManager's IsForestLavaOpen flag,
 * so the pit still counts as open while its close animation begins.
 */
using UnityEngine;

public class ForestLava : MonoBehaviour {

	public bool IsPitOpen;

	public void OpenPit()
	{
		IsPitOpen = true;
		GetComponent<Animator>().SetTrigger("open");
	}

	public void ClosePit()
	{
		GetComponent<Animator>().SetTrigger("close");
		Invoke("MarkAsClosedPit", 0.3f);
	}
		
	private void MarkAsClosedPit()
	{
		IsPitOpen = false;
		PickupsManager.Instance.IsForestLavaOpen = false;
	}
}
