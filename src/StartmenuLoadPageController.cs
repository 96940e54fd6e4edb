/*
 * Shows two logos in turn on one UI Image: InitialLoadPage shows the first logo and starts a
 * coroutine that swaps in the second after one second and hides the image after another second.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class StartmenuLoadPageController : MonoBehaviour {

    public Sprite briderioLogo;
    public Sprite studioLogo;
    public Image m_loadPageImage;


    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void InitialLoadPage() {
       m_loadPageImage.sprite = briderioLogo;
       m_loadPageImage.gameObject.SetActive(true);
       // Started by name, so renaming WaitForStudioLogo without changing this string stops the
       // sequence.
       StartCoroutine("WaitForStudioLogo");
    }

    IEnumerator WaitForStudioLogo() {

        // WaitForSeconds uses scaled time, so this wait would not finish while Time.timeScale is
        // 0.
        yield return new WaitForSeconds(1);

        m_loadPageImage.sprite = studioLogo;
        yield return new WaitForSeconds(1);

        m_loadPageImage.gameObject.SetActive(false);
	}
}
