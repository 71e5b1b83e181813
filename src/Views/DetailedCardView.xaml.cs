using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Media.Imaging;
using HtmlAgilityPack;
using Microsoft.Phone.Controls;

namespace MTG_Toolbox_2._0.Views
{
    /// <summary>
    /// Shows one card with its picture, rules text, rulings and formats, and can add it to a deck.
    /// </summary>
    public partial class DetailedCardView : PhoneApplicationPage
    {
        /**
         * Delegates
         * **/
        /// <summary>
        /// Invoked through Dispatcher.BeginInvoke from the web callback thread, so the card is
        /// filled on the UI thread.
        /// </summary>
        private Action<string> ParseHTMLDetailsDelegate;

        private MagicCard currentCard;

        public DetailedCardView()
        {
            InitializeComponent();

            ParseHTMLDetailsDelegate = ParseHtmlDetails;
        }

        #region Navigation
        /// <summary>
        /// Reads the card from the query string, shows it and fetches its page for the rest.
        /// </summary>
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            // Coming back from the deck list the page still holds its card.
            if (currentCard != null)
            {
                return;
            }

            String queryCardURL;
            String queryCardName;
            String queryCardType;
            String queryCardCost;
            String queryCardRarity;
            NavigationContext.QueryString.TryGetValue("cardURL", out queryCardURL);
            NavigationContext.QueryString.TryGetValue("cardName", out queryCardName);
            NavigationContext.QueryString.TryGetValue("cardType", out queryCardType);
            NavigationContext.QueryString.TryGetValue("cardCost", out queryCardCost);
            NavigationContext.QueryString.TryGetValue("cardRarity", out queryCardRarity);

            currentCard = new MagicCard(queryCardName, queryCardType, queryCardCost);
            currentCard.DetailURL = queryCardURL;
            currentCard.Rarity = queryCardRarity;
            ContentPanel.DataContext = currentCard;

            WebRequest request = WebRequest.Create("http://magiccards.info" + currentCard.DetailURL);
            request.UseDefaultCredentials = true;
            request.Method = "GET";
            request.BeginGetResponse(new AsyncCallback(CardDetailsCallback), request);
        }
        #endregion

        /**
         * Asynchronous callback. Fires on a seperate thread when the card's page has been fetched.
         * **/
        private void CardDetailsCallback(IAsyncResult result)
        {
            try {
                WebRequest request = (WebRequest)result.AsyncState;
                using var response = request.EndGetResponse(result);
                using var reader = new StreamReader(response.GetResponseStream());
                string dataString = reader.ReadToEnd();

                Dispatcher.BeginInvoke(ParseHTMLDetailsDelegate, dataString);
            } catch {
                Dispatcher.BeginInvoke(() => {
                    MessageBox.Show("Unable to get results. Make sure there is an active internet connection.");
                });
            }
        }

        /**
         * Helper function to Parse the picture, rules text, rulings and formats out of the card's page
         * **/
        private void ParseHtmlDetails(string dataString)
        {
            var htmldoc = new HtmlDocument();
            htmldoc.LoadHtml(dataString);

            try {
                // As on the single result page, the card panel is the block two levels above the
                // first p with class "ctext".
                var ctextNode = htmldoc.DocumentNode.Descendants("p").Where(x => x.GetAttributeValue("class", "") == "ctext").First();
                var cardNode = ctextNode.ParentNode.ParentNode;

                string imageUrl = cardNode.Descendants("img").First().GetAttributeValue("src", "");
                if (imageUrl.StartsWith("/")) {
                    imageUrl = "http://magiccards.info" + imageUrl;
                }
                currentCard.ImageURL = imageUrl;
                currentCard.ImageSource = new BitmapImage(new Uri(imageUrl));
                currentCard.OracleList = ctextNode.InnerText;

                // The formats are the list items marked legal, banned or restricted; the other
                // list items are the rulings.
                foreach (var li in cardNode.Descendants("li")) {
                    string status = li.GetAttributeValue("class", "");
                    if (status == "legal" || status == "banned" || status == "restricted") {
                        currentCard.LegalList.Add(li.InnerText);
                    } else {
                        currentCard.RulesList.Add(li.InnerText);
                    }
                }
            } catch {
                // Without the card's markup the page keeps what the query string gave it.
                return;
            }

            // MagicCard raises no change for the picture and rules text, so the panel binds to
            // the card again.
            ContentPanel.DataContext = null;
            ContentPanel.DataContext = currentCard;
        }

        /**
         * Navigates to the deck list, which adds the card to the deck chosen there
         * **/
        private void AddToDeckButton_Click(object sender, RoutedEventArgs e)
        {
            NavigationService.Navigate(new Uri("/Views/DeckListOverView.xaml?cardURL=" + Uri.EscapeDataString(currentCard.DetailURL) + "&cardName=" + Uri.EscapeDataString(currentCard.Name)
                + "&cardType=" + Uri.EscapeDataString(currentCard.Type) + "&cardCost=" + Uri.EscapeDataString(currentCard.Cost) + "&cardRarity=" + Uri.EscapeDataString(currentCard.Rarity ?? ""), UriKind.Relative));
        }
    }
}
