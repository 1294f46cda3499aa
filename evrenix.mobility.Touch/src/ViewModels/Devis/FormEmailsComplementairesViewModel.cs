/*
 * Collects extra email addresses for a send, optionally tied to a recipient shown on the page.
 * `Init` stores the callback, the recipient and the emails-only flag. Addresses are parsed with
 * `MailAddress` before entering the list. `Add` passes the joined list back through the callback
 * and `DontAdd` passes an empty string; both then navigate back.
 */
using System;
using System.Windows.Input;
using evrenix.mobility.Touch.ViewModels.Common;
using core;
using dao;
using Xamarin.Forms;
using Trad = evrenix.mobility.Touch.Cultures.Trad;
using data;
using System.Net.Mail;
using evrenix.mobility.UIKit.Dialogs;
using System.Linq;

namespace evrenix.mobility.Touch.ViewModels.Devis
{
    public class FormEmailsComplementairesViewModel : ViewModelBase
    {
        private string _newEmailText = string.Empty;
        public string NewEmailText
        {
            get { return _newEmailText; }
            set => SetProperty(ref _newEmailText, value);
        }

        private ObservableCollectionFast<string> _emailsDataSource = new ObservableCollectionFast<string>();
        public ObservableCollectionFast<string> EmailsDataSource
        {
            get { return _emailsDataSource; }
            set
            {
                if (SetProperty(ref _emailsDataSource, value))
                {
                    // Recomputed only when the collection instance is replaced, not when items are
                    // added to or removed from it.
                    EmailsDataSourceEmpty = value.Count == 0;
                }
            }
        }

        private bool _emailsDataSourceEmpty = false;
        public bool EmailsDataSourceEmpty
        {
            get { return _emailsDataSourceEmpty; }
            set => SetProperty(ref _emailsDataSourceEmpty, value);
        }

        private dao.Personne _destinataire;
        public dao.Personne Destinataire
        {
            get { return _destinataire; }
            set
            {
                SetProperty(ref _destinataire, value);
                // The recipient block is visible exactly when a recipient is set.
                IsDestinataireVisible = _destinataire != null;
            }
        }

        private bool _isDestinataireVisible = false;
        public bool IsDestinataireVisible
        {
            get { return _isDestinataireVisible; }
            set => SetProperty(ref _isDestinataireVisible, value);
        }

        private bool _emailsOnly = false;
        public bool EmailsOnly
        {
            get { return _emailsOnly; }
            set => SetProperty(ref _emailsOnly, value);
        }

        public ActionCallBack<object> CallBack { get; set; }
        public ICommand AddNewEmailCommand { get; set; }
        public ICommand RemoveEmailCommand { get; set; }
        public ICommand AddCommand { get; set; }
        public ICommand DontAddCommand { get; set; }

        public FormEmailsComplementairesViewModel()
        {
            AddNewEmailCommand = new Command(AddNewEmail);
            RemoveEmailCommand = new Command<string>(RemoveEmail);
            AddCommand = new Command(Add);
            DontAddCommand = new Command(DontAdd);
        }

        public virtual System.Threading.Tasks.Task Init(ActionCallBack<object> callBack, dao.Personne destinataire = null, bool emailsOnly = false)
        {
            var task = base.Init();

            CallBack = callBack;

            Destinataire = destinataire;

            EmailsOnly = emailsOnly;

            return task;
        }

        private void AddNewEmail()
        {
            // Does nothing when the input is empty. The input text is cleared only after a
            // successful add, so rejected text stays for correction.
            if (string.IsNullOrEmpty(NewEmailText)) { return; }

            try
            {
                // The `MailAddress` constructor throws `FormatException` on malformed input; that
                // exception is what rejects the entry.
                var mailAddress = new MailAddress(NewEmailText);

                var addy = mailAddress.Address;
            }
            catch (FormatException)
            {
                Toast.Show(Toast.EBadge.WARM, Trad.error_emails_comp_mail_invalide.UpperFirstChar());
                return;
            }

            // The duplicate check is an exact, case-sensitive string match.
            if (EmailsDataSource.Contains(NewEmailText))
            {
                Toast.Show(Toast.EBadge.WARM, Trad.error_emails_comp_mail_existant.UpperFirstChar());
                return;
            }

            EmailsDataSource.Add(NewEmailText);

            NewEmailText = string.Empty;
        }

        private void RemoveEmail(string emailToBeRemoved)
        {
            // Removes the first matching entry; a null or empty argument, or no match, leaves the
            // list unchanged.
            var foundEmail = EmailsDataSource.FirstOrDefault(x => x == emailToBeRemoved);

            if (!string.IsNullOrEmpty(foundEmail))
            {
                EmailsDataSource.Remove(foundEmail);
            }
        }

        private void Add()
        {
            // Text still typed in the box is included if it parses; if it is invalid, nothing is
            // returned and the page stays open.
            if (!string.IsNullOrEmpty(NewEmailText))
            {
                try
                {
                    var mailAddress = new MailAddress(NewEmailText);

                    var addy = mailAddress.Address;

                    EmailsDataSource.Add(NewEmailText);
                }
                catch (FormatException)
                {
                    Toast.Show(Toast.EBadge.WARM, Trad.error_emails_comp_mail_invalide.UpperFirstChar());
                    return;
                }
            }

            var emails = string.Empty;

            foreach(var email in EmailsDataSource)
            {
                // Each address is followed by ";", so entries A and B give "A;B;", and an empty
                // list gives "".
                emails = emails + email + ";";
            }

            var jsonParameters = new string[] { emails, string.Empty };

            if(EmailsOnly)
            {
                // The second element flags the receiver to send to these addresses only; otherwise
                // it stays empty.
                jsonParameters[1] = "emailsOnly;";
            }

            // Here the callback receives a two-element string array, while `DontAdd` passes a
            // plain empty string, so the receiver must handle both types.
            CallBack(jsonParameters);

            Back();
        }

        private void DontAdd()
        {
            CallBack(string.Empty);

            Back();
        }
    }
}
