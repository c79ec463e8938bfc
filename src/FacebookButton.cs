/*
 * Opens one of two fixed web pages through Application.OpenURL, one page for each public method.
 */
using UnityEngine;

public class FacebookButton : MonoBehaviour {

	public void FacebookLink ()
	{
		Application.OpenURL ("https://www.facebook.com/ixdevia/");
	}

	public void GooglePlayLink()
	{
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.ixdevia.borderclash");
	}
}
