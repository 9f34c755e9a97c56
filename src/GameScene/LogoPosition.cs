/*
 * Single-instance helper that raises the logo 24 units while the advert reports visible, and
 * otherwise puts it back at the origin.
 */
using UnityEngine;

public class LogoPosition : MonoBehaviour
{
    public static LogoPosition Instance;
    Transform trans;

	// Use this for initialization
	void Awake ()
    {
        Instance = this;
        trans = transform;
	}
	
	public void AdjustPosition()
    {
        if (AdvertEnabler.Instance.Visible())
            trans.localPosition = new Vector3(0, 24, 0);
        else
            trans.localPosition = Vector3.zero;
    }

}
