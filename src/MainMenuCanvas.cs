/*
 * Extends the screen controller by spawning the GDPR screen under this canvas and initializing it.
 * This happens after the base Start has opened or hidden the other screens.
 */
using UnityEngine;

public class MainMenuCanvas : ScreenCtrl
{
    public GDPRScreen gdprPref;
    private GDPRScreen gdpr;

    protected override void Start()
    {
        base.Start();

        CreateGDPR();
    }
    private void CreateGDPR()
    {
        gdpr = Instantiate(gdprPref, transform);
        gdpr.Initialize();
    }
}
