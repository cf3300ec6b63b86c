/*
 * On a button click while My_Control.Bstart is true, plays a shared click sound, hides this object
 * and adds it to My_Control.SelectObj.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ClickButton : MonoBehaviour {
	public AudioSource click;
	public GameObject my;
	// Use this for initialization
	void Start () {
		// The sound source is looked up by scene object name.
		click= GameObject.Find("sourceonclick").GetComponent<AudioSource>();
		my.GetComponent<Button>().onClick.AddListener(OnClick);
	}
	void OnClick() {
		if (My_Control.Bstart) {

			click.Play();
			my.SetActive (false);
			My_Control.SelectObj.Add (my);
		}

	}

}
