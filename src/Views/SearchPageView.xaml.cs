using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using HtmlAgilityPack;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Marketplace;
using Microsoft.Phone.Shell;
using MTG_Toolbox_2._0.ViewModels;
using MTG_Toolbox_2._0.Views;
using MTG_Toolbox_2._0;
using System.IO;
using MTG_Toolbox_2._0.Resources;
using System.Windows.Threading;

namespace MTG_Toolbox_2._0.Views
{
	public partial class SearchPageView : PhoneApplicationPage
	{
        /**
         * Delegates
         * **/
        private Action<ObservableCollection<MagicCard>> UpdateUiDelegate;
        /// <summary>
        /// Both delegates are invoked through Dispatcher.BeginInvoke from the web callback thread,
        /// so parsing and list updates run on the UI thread, where the bound collection may be
        /// changed.
        /// </summary>
        private Action<string,ObservableCollection<MagicCard>> ParseHTMLListDelegate;
        
        
        /// <summary>
        /// Only delegates and the Loaded hook are set here; displayList stays null until the first
        /// search creates it.
        /// </summary>
        public SearchPageView()
		{
			InitializeComponent();
            

            UpdateUiDelegate = UpdateUi;
            ParseHTMLListDelegate = ParseHtmlList;

            Loaded += SearchPageLoaded;
		}

        void SearchPageLoaded(object sender, RoutedEventArgs e) {
            // On first load displayList is still null, so the list box starts empty until a search
            // assigns a collection.
            CardListBox.ItemsSource = displayList;

            // Trial users get a disabled box showing the fixed example term; the search button
            // then ignores the box text.
            if (IsTrial()) {
                CardSearchBox.IsEnabled = false;
                CardSearchBox.Text = "Goblin (Trial)";
            }
        }

        /**
         * UI Element Event Handlers
         * **/
        #region Event Handlers

        public ObservableCollection<MagicCard> displayList { get; set; }

        /// <summary>
        /// Starts an asynchronous search; the progress UI is shown here and hidden again by
        /// UpdateUi or by the error path in the callback.
        /// </summary>
        private void CardSearchButton_Click(object sender, RoutedEventArgs e)
        {
            string cardName;
            if (IsTrial()) {
                cardName = "Goblin";
            } else {
                cardName = CardSearchBox.Text;
            }


            // Each search fills a collection of its own, so an earlier search still under way
            // can't add its cards to this one.
            displayList = new ObservableCollection<MagicCard>();

            // The card name is escaped, so symbols such as & + # stay part of the searched name.
            WebRequest request = WebRequest.Create("http://magiccards.info/query?q=l%3Aen+" + Uri.EscapeDataString(cardName) + "&v=olist");
            request.UseDefaultCredentials = true;

            request.Method = "GET";

            Object obj = new Object();
            // The state carries the list to fill, so the callback writes into the collection that
            // existed when the search started.
            RequestState reqState = new RequestState(request, obj, request.RequestUri.AbsoluteUri, displayList, CardListBox);

            request.BeginGetResponse(new AsyncCallback(CardSearchCallback), reqState);

            progressBar.IsEnabled = true;
            progressBar.Visibility = Visibility.Visible;
            progressText.Visibility = Visibility.Visible;
        }

        /**
         * Asynchronous callback. Fires on a seperate thread when the web request has been completed.
         * **/
        private void CardSearchCallback(IAsyncResult result)
        {
            try {
                // State of request is asynchronous.
                RequestState myRequestState = (RequestState)result.AsyncState;
                WebRequest myHttpWebRequest = myRequestState.Request;
                // EndGetResponse throws on network or HTTP failure; the catch below turns any such
                // exception into a message box. The using declarations close all three, also when
                // reading throws.
                using var response = myHttpWebRequest.EndGetResponse(result) as HttpWebResponse;
                using var stream = response.GetResponseStream();
                using var reader = new StreamReader(stream);
                string dataString = reader.ReadToEnd();

                // The answer to an earlier search is dropped once a newer search has started.
                if (myRequestState.cardList != displayList) return;

                // Both calls go on the dispatcher queue in this order, so the list is parsed
                // before UpdateUi checks its count.
                Dispatcher.BeginInvoke(ParseHTMLListDelegate, dataString, myRequestState.cardList);

                Dispatcher.BeginInvoke(UpdateUiDelegate, myRequestState.cardList);

            }catch {
                // The failure path runs on the callback thread, so UI changes are marshalled back
                // through the dispatcher.
                Dispatcher.BeginInvoke(() => {
                    progressBar.IsEnabled = false;
                    progressBar.Visibility = Visibility.Collapsed;
                    progressText.Visibility = Visibility.Collapsed;
                    MessageBox.Show("Unable to get results. Make sure there is an active internet connection.");
                });           
            }
        }

        /**
         * Helper function to Parse the magiccards.info result list html
         * **/
        private void ParseHtmlList(string dataString, ObservableCollection<MagicCard> cardList)
        {
            var htmldoc = new HtmlDocument();
            htmldoc.LoadHtml(dataString);

            // Result rows are taken only from tables with cellpadding="3" and rows whose class is
            // odd or even; other markup is ignored.
            var tables = htmldoc.DocumentNode.Descendants("table").Where(x => x.GetAttributeValue("cellpadding", "") == "3");
            foreach (var x in tables) {
                var tabledata = x.Descendants("tr").Where(tr => tr.GetAttributeValue("class","") == "odd" || tr.GetAttributeValue("class","") =="even");
                                
                foreach(var tr in tabledata){
                    // A row without a link or with fewer than six cells throws here and is
                    // skipped, so one odd row does not stop the rest.
                    try {
                        var link = tr.Descendants("a").First();
                        string name = link.InnerHtml;
                        string detailUrl = link.GetAttributeValue("href", "");

                        // Cell positions are fixed: 1 cost, 2 type, 3 rarity, 5 set name; cell 4
                        // is not read.
                        var costTd = tr.Descendants("td").ElementAt(1);
                        string cost = costTd.InnerHtml;

                        var typedata = tr.Descendants("td").ElementAt(2);
                        string type = typedata.InnerHtml;

                        var rarityTd = tr.Descendants("td").ElementAt(3);
                        string rarity = rarityTd.InnerHtml;

                        var editionTd = tr.Descendants("td").ElementAt(5);

                        

                        string set = editionTd.InnerText;

                        MagicCard card = new MagicCard(name, type, cost);

                        card.Edition = set;
                        card.Rarity = rarity;
                        // The link href is stored as DetailURL and later passed to the detail
                        // page.
                        card.DetailURL = detailUrl;

                        cardList.Add(card);
                    } catch {
                        continue;
                    }
                }
            }

            //if the magiccards.info search only returns 1 result try to parse the details for that card.
            if(cardList.Count < 1)
            {
                // When no list rows parsed, the page may be a single card's detail page; each
                // helper returns an empty string if its markup is missing.
                string url = ParseURLDetails(htmldoc);
                string nameDetails = ParseNameDetails(htmldoc);
                string typeDetails = ParseTypeDetails(htmldoc);
                string costDetails = ParseCostDetails(htmldoc);

                // Navigation happens only if all four fields were found; otherwise UpdateUi later
                // shows the no-results entry.
                if (url != "" && nameDetails != "" && typeDetails != "" && costDetails != "") {
                    // The card is listed too, so the list shows it when the user comes back.
                    MagicCard card = new MagicCard(nameDetails, typeDetails, costDetails);
                    card.Rarity = "";
                    card.DetailURL = url;
                    cardList.Add(card);
                    NavigationService.Navigate(new Uri("/Views/DetailedCardView.xaml?cardURL=" + Uri.EscapeDataString(url) + "&cardName=" + Uri.EscapeDataString(nameDetails)
                        + "&cardType=" + Uri.EscapeDataString(typeDetails) + "&cardCost=" + Uri.EscapeDataString(costDetails), UriKind.Relative));
                }
            }

        }

        /**
         * Helper function to Parse the mana cost out of the single result page
         * **/
        private string ParseCostDetails(HtmlDocument htmldoc)
        {
            try
            {
                // The block holding the first p with class "ctext", two levels up, is taken as the
                // card panel; its first p holds type and cost.
                var typeNode = htmldoc.DocumentNode.Descendants("p").Where(x => x.GetAttributeValue("class", "") == "ctext").First().ParentNode.ParentNode;
                var pNode = typeNode.Descendants("p").First();
                string typedata = pNode.InnerText;
                // Takes the text after the first line break to the end of that line.
                Match match = Regex.Match(typedata, @"\n(.+)");
                string manaCost = match.Groups[1].Value;
                return manaCost;
            }
            catch
            {
                return "";
            }
        }

        /**
         * Helper function to Parse the card type from the single result page
         * **/
        private string ParseTypeDetails(HtmlDocument htmldoc)
        {
            try
            {
                var typeNode = htmldoc.DocumentNode.Descendants("p").Where(x => x.GetAttributeValue("class", "") == "ctext").First().ParentNode.ParentNode;
                var pNode = typeNode.Descendants("p").First();
                string typedata = pNode.InnerText;
                // Keeps the first line of the type text, then strips commas and the trailing
                // newline.
                Match match = Regex.Match(typedata, @"(.+?)\n");
                typedata = match.Value;
                typedata = Regex.Replace(typedata, ",", "").Replace("\n","");
                return typedata;
            }
            catch
            {
                return "";
            }
        }

        /**
         * Helper function to Parse the card name from the single result detail page
         * **/
        private string ParseNameDetails(HtmlDocument htmldoc)
        {
            try
            {
                var nameNode = htmldoc.DocumentNode.Descendants("p").Where(x => x.GetAttributeValue("class", "") == "ctext").First().ParentNode.ParentNode;
                var aNode = nameNode.Descendants("a").First();
                string name = aNode.InnerText;                
                return name;
            }
            catch
            {
                return "";
            }
        }

        /**
         * Helper function to parse the URL from the single result detail page
         * **/
        private string ParseURLDetails(HtmlDocument htmldoc)
        {
            try
            {
                var nameNode = htmldoc.DocumentNode.Descendants("p").Where(x => x.GetAttributeValue("class", "") == "ctext").First().ParentNode.ParentNode;
                var aNode = nameNode.Descendants("a").First();

                string url = aNode.GetAttributeValue("href", "");
                return url;
            }
            catch
            {
                return "";
            }
        }

        /**
         * Aborts a timed out Async web request and shows an error entry in the list.
         **/
        private void CardSearchTimeoutCallback(object state, bool timedOut)
        {
            // Nothing in this page registers this callback; if used, it touches UI elements
            // directly and would need to run on the UI thread.
            if (timedOut)
            {
                RequestState reqState = (RequestState)state;

                if (reqState != null)
                {
                    progressBar.IsEnabled = false;
                    progressBar.Visibility = Visibility.Collapsed;
                    progressText.Visibility = Visibility.Collapsed;

                    reqState.Request.Abort();
                    MagicCard c = new MagicCard("Unable to connect!", "", "");
                    reqState.cardList.Add(c);
                    Dispatcher.BeginInvoke(UpdateUiDelegate, reqState.cardList);
                }
            }
        }

        /**
         * Updates the UI to display a list of magic cards. 
         **/
        private void UpdateUi(ObservableCollection<MagicCard> resultList)
        {
            progressBar.IsEnabled = false;
            progressBar.Visibility = Visibility.Collapsed;
            progressText.Visibility = Visibility.Collapsed;

            // An empty result gets a placeholder entry and the list box is disabled so the
            // placeholder cannot be selected.
            if (resultList.Count < 1) {
                var noResults = new MagicCard("No results found...", "", "");
                noResults.Rarity = "";

                resultList.Add(noResults);
                CardListBox.IsEnabled = false;
            } else {
                CardListBox.IsEnabled = true;
            }

            // Rebinding to the collection passed in makes the list show the searched collection
            // even if displayList was replaced.
            CardListBox.ItemsSource = resultList;
        }

        /**
         * Navigates to a new Card details view

         * **/
        private void cardSelectionChanged(object sender, RoutedEventArgs e) {
            
            // The handler assumes the event came from a Button; any other source makes this cast
            // throw.
            Button b = (Button)e.OriginalSource;
            MagicCard card = b.DataContext as MagicCard;

            if (card != null)
            {
                // Each value is escaped, so a value containing & or = reaches the detail page whole.
                NavigationService.Navigate(new Uri("/Views/DetailedCardView.xaml?cardURL=" + Uri.EscapeDataString(card.DetailURL) + "&cardName=" + Uri.EscapeDataString(card.Name)
                    + "&cardCost=" + Uri.EscapeDataString(card.Cost) + "&cardType=" + Uri.EscapeDataString(card.Type) + "&cardRarity=" + Uri.EscapeDataString(card.Rarity), UriKind.Relative)); 
            }
        }

        private static bool IsTrial() {
            LicenseInformation licinfo = new LicenseInformation();
            return licinfo.IsTrial();
        }

        #endregion

        // Objeto auxiliar para abortar consulta timeout
        private class RequestState{
            public WebRequest Request;
            public object Data;
            public string SiteUrl;
            public ObservableCollection<MagicCard> cardList;
            public ListBox DisplayListBox;
            
            //Constructor
            public RequestState(WebRequest request, object data, string siteUrl, ObservableCollection<MagicCard> cardList, ListBox DisplayListBox)
            {
                this.Request = request; 
                this.Data = data;
                this.SiteUrl = siteUrl;
                this.cardList = cardList;
                this.DisplayListBox = DisplayListBox;
             }
        }
     }
}
