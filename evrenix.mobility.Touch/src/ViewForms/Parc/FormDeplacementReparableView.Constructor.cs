/*
 * Builds a page's action buttons at construction time and wires the active ones to local handlers
 * that open follow-up screens. The constructor keeps its three arguments in a return route, then
 * fills sl_buttons from configuration parameters and the app mode. When the alert parameter is
 * "true", the buttons push a scan/choice page after setting shared static fields on
 * RestApiService. Otherwise the listed buttons are disabled and have no handler. A Photo button is
 * always added last; its handler swaps the page content for a photo view, and sl_buttons is
 * finally placed into content.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Parc
{
    public partial class FormDeplacementReparableView : ContentPage, IBasePage
    {
        public FormDeplacementReparableView(string idBat, string EtatBord, string Signature)
        {
            // This route is built once and captured by the article change, comment and move
            // handlers, so each pushed page gets the same return target with reparation set to
            // "deplacement"; the photo handler builds its own route instead.
            RouteRetour route = new RouteRetour { retour = RouteRetourEnum.ecran_bordereau_local_details_reparable, bat = idBat, bord = EtatBord, signature = Signature , reparation="deplacement"};

            // Runs before the code below clears and fills sl_buttons and adds it to content.
            InitializeComponent();

            // Local async void handler that captures idBat and route. It fetches the entry for the
            // current Bordereau.Code_bordreau and sets three static RestApiService fields before
            // creating the page. Because those fields are static, the handler that ran most
            // recently decides their values.
            async void OpenArticleChange(object sender, EventArgs args)
            {
                BordAChanger bord= BordEdition.getBord(idBat,Bordereau.Code_bordreau);
                RestApiService.sDescription = "Article change";
                RestApiService.sRappelEmplacement = "2DA";
                RestApiService.sReference = "2DA";
                // The first argument is mode.editionbordereau only when AppConfiguration.Mode()
                // returns exactly "ClientControl"; any other value gives mode.bordereau.
                FormAvecScanChoixListeView avecScanChoixListeView= new FormAvecScanChoixListeView(AppConfiguration.Mode()=="ClientControl" ? FormAvecScanChoixListeView.mode.editionbordereau : FormAvecScanChoixListeView.mode.bordereau, "EDISTOCK", typeTourneeChoisi.MOOVIGO, "ArticleParIdentifiant",null,null, route,bord) ;
                await Navigation.PushAsync(avecScanChoixListeView);
           }

            // Same page and arguments as the article change handler; only the description set on
            // RestApiService differs.
            async void OpenCommentaire(object sender, EventArgs args)
            {
                BordAChanger bord = BordEdition.getBord(idBat, Bordereau.Code_bordreau);

                RestApiService.sDescription = "Commentaire";
                RestApiService.sRappelEmplacement = "2DA";
                RestApiService.sReference = "2DA";
                FormAvecScanChoixListeView avecScanChoixListeView = new FormAvecScanChoixListeView(AppConfiguration.Mode() == "ClientControl" ? FormAvecScanChoixListeView.mode.editionbordereau : FormAvecScanChoixListeView.mode.bordereau, "EDISTOCK", typeTourneeChoisi.MOOVIGO, "ArticleParIdentifiant", null,null,  route, bord);
                await Navigation.PushAsync(avecScanChoixListeView);
            }

            async void OpenDeplacement(object sender, EventArgs args)
            {
                BordAChanger bord = BordEdition.getBord(idBat, Bordereau.Code_bordreau);

                RestApiService.sDescription = "Deplacement";
                RestApiService.sRappelEmplacement = "2DA";
                RestApiService.sReference = "2DA";
                // Unlike the other two handlers, this one passes "JETECH" and "2DA". It uses
                // MOOVIGO only when Repara_Ticket_Collector is exactly "true" and TOUT for any
                // other value, null included.
                FormAvecScanChoixListeView avecScanChoixListeView = new FormAvecScanChoixListeView(AppConfiguration.Mode() == "ClientControl" ? FormAvecScanChoixListeView.mode.editionbordereau : FormAvecScanChoixListeView.mode.bordereau, "JETECH", Parameters.getParameterByIdentifiant("Repara_Ticket_Collector") == "true" ? typeTourneeChoisi.MOOVIGO : typeTourneeChoisi.TOUT, "2DA", null, null,  route, bord);
                await Navigation.PushAsync(avecScanChoixListeView);
            }

            // Builds a separate route that returns to ecran_deplacementReparable and carries no
            // reparation value, then passes it to the photo view as a JSON string.
            async void OpenPhoto(object sender, EventArgs args)
            {
                RouteRetour routephoto = new RouteRetour { retour = RouteRetourEnum.ecran_deplacementReparable, bat = idBat, bord = EtatBord, signature = Signature };
                string JSonRoutephoto = Newtonsoft.Json.JsonConvert.SerializeObject(routephoto);

                string ssmp = Parameters.getParameterByIdentifiant("FMRTech_V2_smp_Photo_Reserve");
                // The photo database is created only when its file is missing. The creation is
                // awaited, so it finishes before the photo view is built.
                if (!File.Exists(UIKit.DataService.getDbPath("Photos.db")))
                {
                    await Engine.DataServices.DataService.CreateDbPhotosAsync(UIKit.DataService.Photo.Db, Bordereau.Code_bordreau);
                }

                double largeur = ImagePhoto.largeurlPhoto;
                double hauteur = ImagePhoto.hauteurPhoto;

                // Assigning Content replaces the whole page layout, buttons included, instead of
                // pushing a new page onto the navigation stack.
                this.Content = new FormPhotoView(largeur, hauteur, ssmp, "", "", "", 0, "", "", "", "", JSonRoutephoto, UIKit.DataService.Photo.Db, UIKit.DataService.Photo.Db);
            }

            // The query yields an article once for each of its Cloture_NC entries, and yields
            // nothing for an article with none. For example, an article with two entries is
            // produced twice, and Union then keeps it once, judged by the type's default equality,
            // together with the items of _vides.
            LstArtCloture = _vides
                .Union(from b in BordEdition.Bordereau_Ecran
                       from p in b.LstArticles
                       from q in p.Cloture_NC
                       select p).ToList();

            // Clearing first means the buttons added below are the only children of sl_buttons.
            sl_buttons.Children.Clear();

            List<Button> listebutton = new List<Button>();

            // The parameter must be exactly "true"; any other value, null included, builds the
            // disabled buttons in the else branch.
            if (Parameters.getParameterByIdentifiant("FMRTech_V2_AffAlerte") == "true")
            {
                // All three active buttons are created in this branch. Which ones are shown
                // depends on the mode check below.
                Button btnDeplacement = new Button
                {
                    Text = "Deplacement (3/3)",
                    StyleId = "HeightAuto",
                    TextColor = Constants.TextColor,
                    FontSize = Constants.LabelFontSize,
                    FontAttributes = FontAttributes.Bold,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    MinimumHeightRequest = Constants.ButtonHeight,
                    BorderWidth = 1,
                    BorderColor = AppConfiguration.MainColor(),
                    Margin = new Thickness { Top = 0 },
                    BackgroundColor = Color.White,
                };
                btnDeplacement.Clicked += OpenDeplacement;

                Button btnArticleChange = new Button
                {
                    Text = "Article change (1/3)",
                    StyleId = "HeightAuto",
                    TextColor = Constants.TextColor,
                    FontSize = Constants.LabelFontSize,
                    FontAttributes = FontAttributes.Bold,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    MinimumHeightRequest = Constants.ButtonHeight,
                    BorderWidth = 1,
                    BorderColor = AppConfiguration.MainColor(),
                    Margin = new Thickness { Top = 0 },
                    BackgroundColor = Color.White,
                };
                btnArticleChange.Clicked += OpenArticleChange;

                Button btnCommentaire = new Button
                {
                    Text = "Commentaire (2/3)",
                    StyleId = "HeightAuto",
                    TextColor = Constants.TextColor,
                    FontSize = Constants.LabelFontSize,
                    FontAttributes = FontAttributes.Bold,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    MinimumHeightRequest = Constants.ButtonHeight,
                    BorderWidth = 1,
                    BorderColor = Constants.MainColor,
                    Margin = new Thickness { Top = 0 },
                    BackgroundColor = Color.White,
                };
                btnCommentaire.Clicked += OpenCommentaire;

                // In ClientControl mode the comment button is never shown. Move appears only when
                // asListeServices is non-empty and comes before article change, which needs
                // asListeReferences to be non-empty. If both lists are empty, only the Photo
                // button remains.
                if (AppConfiguration.Mode()=="ClientControl")
                {
                    if (ApiRestDBService.asListeServices.Count>0)
                    {
                        listebutton.Add(btnDeplacement);
                    }
                    if (ApiRestDBService.asListeReferences.Count>0)
                    {
                        listebutton.Add(btnArticleChange);
                    }
                }
                else
                {
                    // Outside ClientControl all three buttons are added. The article change, move,
                    // comment order matches the 1/3, 2/3 and 3/3 in their labels.
                    listebutton.Add(btnArticleChange);
                    listebutton.Add(btnDeplacement);
                    listebutton.Add(btnCommentaire);
                }
            }
            else
            {
                // Every button in this branch is created with IsEnabled false and has no Clicked
                // handler, so it only shows a status.
                Button btnAjoutadroit = new Button
                {
                    StyleId = "HeightAuto",
                    TextColor = Constants.TextColor,
                    FontSize = Constants.LabelFontSize,
                    FontAttributes = FontAttributes.Bold,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    MinimumHeightRequest = Constants.ButtonHeight,
                    BorderWidth = 1,
                    BorderColor = Constants.MainColor,
                    Margin = new Thickness { Top = 0 },
                    BackgroundColor = Color.White,
                    Text="Maintenance",
                    IsEnabled=false
                };

                Button btnDepotAccessoire = new Button
                {
                    StyleId = "HeightAuto",
                    TextColor = Constants.TextColor,
                    FontSize = Constants.LabelFontSize,
                    FontAttributes = FontAttributes.Bold,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    MinimumHeightRequest = Constants.ButtonHeight,
                    BorderWidth = 1,
                    BorderColor = Constants.MainColor,
                    Margin = new Thickness { Top = 0 },
                    BackgroundColor = Color.White,
                    Text = "Dépot Accessoire",
                    IsEnabled = false
                };

                Button btnDepan = new Button
                {
                    StyleId = "HeightAuto",
                    TextColor = Constants.TextColor,
                    FontSize = Constants.LabelFontSize,
                    FontAttributes = FontAttributes.Bold,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    MinimumHeightRequest = Constants.ButtonHeight,
                    BorderWidth = 1,
                    BorderColor = Constants.MainColor,
                    Margin = new Thickness { Top = 0 },
                    BackgroundColor = Color.White,
                    Text = "DEPAN",            
                    IsEnabled = false
                };

                Button btnIndeterminee = new Button
                {
                    StyleId = "HeightAuto",
                    TextColor = Constants.TextColor,
                    FontSize = Constants.LabelFontSize,
                    FontAttributes = FontAttributes.Bold,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    MinimumHeightRequest = Constants.ButtonHeight,
                    BorderWidth = 1,
                    BorderColor = Constants.MainColor,
                    Margin = new Thickness { Top = 0 },
                    BackgroundColor = Color.White,
                    Text = "Indeterminée",
                    IsEnabled = false
                };

                // When automatic sending is "true", Maintenance is always shown. Dépot Accessoire
                // is added only when ajout_mode_droit is anything but "true". Otherwise DEPAN and
                // Indeterminée are shown instead.
                if (Parameters.getParameterByIdentifiant("FMRTech_V2_Envoyer_bordereaux_automatiquement") == "true")
                {
                    listebutton.Add(btnAjoutadroit);
                    if (Parameters.getParameterByIdentifiant("FMRTech_V2_ajout_mode_droit")!="true")
                    {
                        listebutton.Add(btnDepotAccessoire);
                    }
                }
                else
                {
                    listebutton.Add(btnDepan);
                    listebutton.Add(btnIndeterminee);
                }
            }

            // Buttons are added to sl_buttons in the order they were put into the list.
            foreach (Button button in listebutton)
            {
                sl_buttons.Children.Add(button);
            }

            // The Photo button is built and added after every branch, so it is always present and
            // always last.
            Button btnPhoto = new Button
            {
                StyleId = "HeightAuto",
                TextColor = Constants.TextColor,
                FontSize = Constants.LabelFontSize,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                MinimumHeightRequest = Constants.ButtonHeight,
                BorderWidth = 1,
                BorderColor = Constants.MainColor,
                Margin = new Thickness { Top = 0 },
                BackgroundColor = Color.White,
                Text="Photo"
            };
            btnPhoto.Clicked += OpenPhoto;
            sl_buttons.Children.Add(btnPhoto);

            // sl_buttons is placed into content only after all its buttons have been added.
            content.Children.Add(sl_buttons);
        }
    }
}
