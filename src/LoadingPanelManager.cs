using UnityEngine;
using UnityEngine.SceneManagement;


public class LoadingPanelManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		//Si premier chargement on sattend 5sec sinon on load
		if(PreloadingManager.Instance.firstLoad){
			Invoke("FadeAnimation",5);
		} else {
			gameObject.SetActive(false);
		}
	}

	private void FadeAnimation(){
		GetComponent<Animator>().SetTrigger("Fade");
	}	
}
