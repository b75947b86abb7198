/*
 * Names three license reload modes, Offline, Online and OnlineSilent; no behaviour is attached
 * here.
 */
using CommonServiceLocator;
using VELMELIN.RTP.WPF.Commands;
using VELMELIN.RTP.WPF.Helpers;
using VELMELIN.RTP.WPF.Helpers.Interfaces;


namespace VELMELIN.RTP.WPF.Components.Licensing.Controls.PackageSelector.ViewModels
{
    public enum ReloadLicenseMode
    {
        Offline,
        Online,
        OnlineSilent
    }
}
