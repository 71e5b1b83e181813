using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using MTG_Toolbox_2._0.Models;
using MTG_Toolbox_2._0.ViewModels;
using System.ComponentModel;

namespace MTG_Toolbox_2._0.Views
{
    /// <summary>
    /// The Decklist overview is used to view, modify and save the current decklist
    /// </summary>
    public partial class DeckListOverView : PhoneApplicationPage
    {
        #region Parameters
        private DeckListOverviewViewModel vm;
        private MagicCard currentCard;
        private bool deckDeleted;
        /// <summary>
        /// Set again on every navigation from the query string, so it holds only for the visit that
        /// carried a card.
        /// </summary>
        private bool addMode; //function of the card overview is a bit different when a card can be added.
        #endregion
        
        #region init
        public DeckListOverView()
        {
            InitializeComponent();
            vm = DeckListOverviewViewModel.Instance;
            currentCard = null;
            deckDeleted = false;
        }
        #endregion

        #region Navigation
        /// <summary>
        /// Method that is executed when navigated to the page.
        /// The method checks if a card is selected to add. If so, the cardview changes a bit and a new header for cardlist is dispalyed where
        /// the number of cards per deck can be chosen.
        /// </summary>
        /// <param name="e"> navigation eventarguments stroing the query strings</param>
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            //if the decklist is empty then get it
            if (vm.Decklist == null)
            {
                vm.GetDecklist();
            }
            // Binding the list to the same collection the view model holds lets new decks show up
            // without rebinding.
            DeckListBox.ItemsSource = vm.Decklist;

            #region navigation

            #region string parsing
            String queryCardURL;
            NavigationContext.QueryString.TryGetValue("cardURL", out queryCardURL);

            String queryCardName;
            NavigationContext.QueryString.TryGetValue("cardName", out queryCardName);

            String queryCardType;
            String queryCardCost;
            String queryCardRarity;
            NavigationContext.QueryString.TryGetValue("cardType", out queryCardType);
            NavigationContext.QueryString.TryGetValue("cardCost", out queryCardCost);
            NavigationContext.QueryString.TryGetValue("cardRarity", out queryCardRarity);

            String querydeckDeleted;
            NavigationContext.QueryString.TryGetValue("deckDeleted", out querydeckDeleted);

            #endregion

            #region Query string checking

            // data that is passed from the detailed view is possible if deckDeleted
            if (querydeckDeleted == "true")
            {
                deckDeleted = true;
            }
            else
            {
                deckDeleted = false;
            }

            // data that is passed from the cardview is possible
            if (queryCardURL != null && queryCardName != null)
            {
                addMode = true;

                // Only name, type and cost go to the constructor; Count starts at 0, so adding N
                // copies later gives exactly N.
                currentCard = new MagicCard(queryCardName, queryCardType, queryCardCost);
                currentCard.DetailURL = queryCardURL;
                currentCard.Rarity = queryCardRarity; 
                // The top margin of 78 makes room for the number-of-cards row above the deck list.
                DeckListBox.Margin = new Thickness(0, 78, 0, 75);
                textBlock1.Visibility = System.Windows.Visibility.Visible;
                NoCardsInput.Visibility = System.Windows.Visibility.Visible;
                NoCardsInput.IsEnabled = true;
            }
            else
            {
                addMode = false;
                DeckListBox.Margin = new Thickness(0, 0, 0, 0);
                textBlock1.Visibility = System.Windows.Visibility.Collapsed;
                NoCardsInput.Visibility = System.Windows.Visibility.Collapsed;
                NoCardsInput.IsEnabled = false;
            }

            #endregion
            #endregion
        }

        #endregion

        #region Button events
        /// <summary>
        /// Method that is executed when a deck is selected. 
        /// First checks if the new card can be saved to the deck (if the addmode is on). 
        /// Then navigates to the view for the selected deck.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void deckSelectionChanged(object sender, RoutedEventArgs e)
        {
            Button b = (Button)e.OriginalSource; 
            Deck deckClicked = (Deck)b.DataContext; 
            
            if (deckClicked != null)
            {
                //save the new card when the addmode is on.
                if (addMode)
                {
                    int NoCards;
                    // A non-number, zero or a negative number is rejected before anything changes.
                    if (!Int32.TryParse(NoCardsInput.Text, out NoCards) || NoCards < 1)
                    {
                        MessageBox.Show("Please fill in a valid number of cards.");
                        return;
                    }
                    bool cardAlreadyFoundInDeck = false;
                    foreach (MagicCard card in deckClicked.Cards)
                    {
                        // A card is the same card only when both name and DetailURL match; then
                        // copies are added to the existing entry, so the deck has no duplicate
                        // rows.
                        if (card.Name == currentCard.Name && card.DetailURL == currentCard.DetailURL)
                        {
                            card.Count += NoCards;
                            cardAlreadyFoundInDeck = true;
                            break;
                        }
                    }
                    if (cardAlreadyFoundInDeck == false)
                    {
                        // The same currentCard object is added, so adding the card to a second
                        // deck in this visit would share one object between both decks.
                        currentCard.Count += NoCards;
                        deckClicked.Cards.Add(currentCard);
                    }
                    
                    
                    // Saved straight away so the added copies persist even if the user leaves the
                    // app from the next page.
                    vm.SaveDecklist();
                    String message = "Card saved " + NoCards + "x to deck: " + deckClicked.Name;
                    MessageBox.Show(message);
                }

                //navigate to the next view

                NavigationService.Navigate(new Uri("/Views/DetailedDeckView.xaml?deckName=" + Uri.EscapeDataString(deckClicked.Name), UriKind.Relative));
            } 
        }

        /// <summary>
        /// When a name of a new deck is filled in, this method creates a new deck in the decklist
        /// </summary>
        private void DeckSearchButton_Click(object sender, RoutedEventArgs e)
        {
            // Get the Decklist if it hasn't been retrieved already.
            if (vm.Decklist == null)
            {
                vm.GetDecklist();
            }
            String name = newBox.Text;


            // add the deck to the decklist viewmodel if the deck doesnt exist yet, after some error handling first
            // show an alert when no text is filled in
            if (name == "")
            {
                MessageBox.Show("Please fill in a name.");
            }
            // Deck already exists
            else if (vm.DeckExists(name))
            {
                MessageBox.Show("A deck with that name already exists!");
            }
            else
            {
                vm.Decklist.Add(new Deck { Name = name });
                vm.SaveDecklist();
            }
        }
        #endregion

        #region back control
        /// <summary>
        /// This override adds nothing; calling nothing from base leaves the back key to behave as
        /// it normally would.
        /// </summary>
        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            return;
        }


        #endregion
    }
}
