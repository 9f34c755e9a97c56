// Plain stand-in for the banner-ad service (the ad plug-in's AdvertEnabler): it keeps where the banner
// would stand and whether it is shown; no ad is loaded or shown.
public class AdvertEnabler
{
    public static readonly AdvertEnabler Instance = new AdvertEnabler();
    AdVerticalPosition verticalPosition;
    bool visible;

    public void SetVerticalPosition(AdVerticalPosition position)
    {
        verticalPosition = position;
    }

    public void Show()
    {
        visible = true;
    }

    public void Hide()
    {
        visible = false;
    }

    public bool Visible()
    {
        return visible;
    }
}
