using UnityEngine;

public class TestText : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// The language is set first so Get returns the English string.
		Language.SwitchLanguage(LanguageCode.EN);
		this.gameObject.GetComponent<TextMesh>().text = Language.Get("text_handbrake_help") + "\n" + "<color=cyan>HELL YEAH MOTHA FUNK</color>";
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
