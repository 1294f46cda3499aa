/*
 * Plain state holder for a synchronisation run: a result flag, download progress counters, mode
 * and information texts, files to synchronise and the session. Only the constructor does work. It
 * creates the error list, whose setter is private, and an initial list of files to synchronise
 * that callers may replace.
 */
using System;
using System.Collections.Generic;

using data;
using core;

namespace evrenix.mobility.Touch
{
    public class SynchronisationModel
    {
        public bool Resultat { get; set; }

        public bool DownloadFilesPending { get; set; }
        public decimal DownloadFilesProgressValue { get; set; }

        public decimal DownloadFilesTotalBytes { get; set; }

        public decimal DownloadFilesCount { get; set; }

        public string LastDownloadFile { get; set; }

        public string Mode { get; set; }

        public string Informations { get; set; }

        public int NbFichiersASynchroniser { get; set; }

        public List<SaveStateModel> FichiersASynchroniser { get; set; }

        public DateTime DateDerniereSyncho { get; set; }

        public SessionModel Session { get; set; }

        public List<ModelItem> OutputErrors { get; private set; }

        public SynchronisationModel() : base() {
            OutputErrors = new List<ModelItem>();
            FichiersASynchroniser = new List<SaveStateModel>();
        }
    }
}
