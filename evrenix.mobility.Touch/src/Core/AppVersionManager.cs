using System;
using core;
using data;
using tools;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.UIKit.Dialogs;

namespace evrenix.mobility.Touch.Core
{
    /// <summary>
    /// Application updates: at sign-in the server is asked for the latest version of the
    /// application; a newer one is offered for download, and a downloaded package is offered for
    /// installation.
    /// </summary>
    public static class AppVersionManager
    {
        /// <summary>
        /// Runs in the background; a server that answers no version, no address or a version not
        /// newer than the running one leaves the user undisturbed.
        /// </summary>
        public static void CheckForUpdates()
        {
            AppManagerAccess.Manager.BackgroundWork(() =>
            {
                try
                {
                    string versionCourante = AppManagerAccess.Manager.Version;
                    ModelUpdateDocResult derniere = DataManager.Online.CheckLatestVersion(versionCourante);

                    if (derniere == null || string.IsNullOrEmpty(derniere.Url)) return;
                    if (!Version.TryParse(derniere.Version, out Version nouvelle) || !Version.TryParse(versionCourante, out Version courante)) return;
                    if (nouvelle <= courante) return;

                    Diagnostic.Log(Diagnostic.ELevelLog.Info, "CheckForUpdates", $"{versionCourante} -> {derniere.Version}");

                    Dialog.ShowQuestion(Trad.mise_a_jour.UpperFirstChar(),
                        $"{Trad.version.UpperFirstChar()} {derniere.Version} {Trad.disponible}",
                        () => AbstractAppManager.LauncherAppService.OpenBrowserAsync(derniere.Url),
                        null,
                        Trad.telecharger.UpperFirstChar(),
                        Trad.annuler.UpperFirstChar());
                }
                catch (Exception e)
                {
                    Diagnostic.Log(Diagnostic.ELevelLog.Warn, "CheckForUpdates", e.Message, e);
                }
            }, null);
        }

        /// <summary>
        /// Called for each file the download manager fetches: only an application package is
        /// offered for installation.
        /// </summary>
        public static void NotifyAppUpdate(object sender, RemoteFile file)
        {
            if (file == null || string.IsNullOrEmpty(file.FileName)) return;
            if (!file.FileName.EndsWith(".apk", StringComparison.OrdinalIgnoreCase)) return;

            Dialog.ShowQuestion(Trad.installation.UpperFirstChar(),
                $"{Trad.mise_a_jour.UpperFirstChar()} : {System.IO.Path.GetFileName(file.FileName)}",
                () => AppManagerAccess.Manager.InstallLocalApplication(file.FileName),
                null,
                Trad.oui.UpperFirstChar(),
                Trad.non.UpperFirstChar());
        }
    }
}
