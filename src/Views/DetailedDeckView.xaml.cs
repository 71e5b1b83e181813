using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Tomers.Phone.Controls;
using MTG_Toolbox_2._0.Models;
using MTG_Toolbox_2._0.ViewModels;

namespace MTG_Toolbox_2._0.Views
{
    /// <summary>
    /// This page shows the cards of a deck and lets the user edit, rename or delete the deck.
    /// It uses two-way databinding and MVVM.
    /// </summary>
    public partial class DetailedDeckView : PhoneApplicationPage,INotifyPropertyChanged
    {

        /// <summary>
        /// Raised by the currentDeck and EditMode setters so bindings on this page, which is its
        /// own DataContext, refresh.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #region parameters
        private DeckListOverviewViewModel vm;
        private Deck _currentDeck;
        private bool _editMode;
        private bool RenameMode;
        private Action DeleteDeckDelegate;
        #endregion

        #region Model-View
        /// <summary>
        /// Current deck property, required for two-way databinding to work
        /// </summary>
        public Deck currentDeck
        {
            get
            {
                return _currentDeck;
            }
            set
            {
                _currentDeck = value;
                RaisePropertyChanged("currentDeck");
            }
        }

        /// <summary>
        /// Edit mode for card count, required for two-way databinding to work
        /// </summary>
        public bool EditMode
        {
            get { return _editMode; }
            set
            {
                _editMode = value;
                RaisePropertyChanged("EditMode");
            }
        }
        #endregion

        #region Constructors
        public DetailedDeckView()
        {
            InitializeComponent();
            // The page binds to itself, but ContentPanel later gets the deck as its own
            // DataContext, so bindings inside it resolve against the deck.
            this.DataContext = this;
            vm = DeckListOverviewViewModel.Instance;

            //a new delegate for when the yes button is pressed. 
            DeleteDeckDelegate = new Action(DeleteDeck);

            //no deck selected yet
            currentDeck = null;

            //rename mode inactive
            RenameMode = false;

            //edit mode inactive
            EditMode = false;
        }
        #endregion

        #region Navigation
        /// <summary>
        /// Method that is executed when navigated to the page.
        /// Chesk if a deck was selected, otherwise go to the back
        /// </summary>
        /// <param name="e"> navigation eventarguments stroing the query strings</param>
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            // no deck is selected (yet)
            currentDeck = null;

            //if the decklist is empty then get it
            if (vm.Decklist == null)
            {
                // Decklist is null until loaded; the foreach below needs it loaded.
                vm.GetDecklist();
            }

            String queryDeckName;
            // TryGetValue leaves queryDeckName null when the key is absent, which the next check
            // relies on.
            NavigationContext.QueryString.TryGetValue("deckName", out queryDeckName);

            //if no deck name is selected return and stay on this page
            if (queryDeckName == null) return;

            //go through all the decks to find the selected one
            foreach (Deck d in vm.Decklist)
            {
                // Deck names are matched exactly and the first match wins; the overview's
                // DeckExists check is what keeps names unique.
                if (d.Name == queryDeckName)
                {
                    currentDeck = d;
                    break;
                }
            }

            // if no deck was "currentDeck" then return to the previous page
            if (currentDeck == null)
            {
                // Go back to previous page if possible, otherwise go to main page.
                if (NavigationService.CanGoBack)
                {
                    // A missing deck (for example one just deleted) sends the user back rather
                    // than showing an empty page.
                    NavigationService.GoBack();
                }
                else
                {
                    // With no back stack, for example after a deep link, the main page is the
                    // fallback.
                    NavigationService.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
                }
            }
            //otherwise set the pagetitle and the datacontext
            else
            {
                PageTitle.Text = "Deck: " + currentDeck.Name;
                // parentDeck is not a DataMember, so it is null after loading saved decks; it is
                // set again here because the item template binds parentDeck.EditMode to show the
                // -, + and x buttons.
                foreach (MagicCard card in currentDeck.Cards)
                {
                    card.parentDeck = currentDeck;
                }
                // Setting the deck as the ContentPanel DataContext makes the ListBox's Cards
                // binding resolve against this deck.
                ContentPanel.DataContext = currentDeck;
            }
        }
        #endregion

        #region card methods
        /// <summary>
        /// Method that is executed when a card is selected. Navigates to the view for that card
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cardSelectionChanged(object sender, RoutedEventArgs e)
        {
            // OriginalSource is the Button from the item template, and its DataContext is the card
            // in that row.
            Button b = (Button)e.OriginalSource;
            MagicCard cardClicked = (MagicCard)b.DataContext;
            
            if (cardClicked != null)
            {
                // Each value is escaped, so the detail page reads each one back whole by its key; a
                // card found as the only result has no rarity.
                NavigationService.Navigate(new Uri("/Views/DetailedCardView.xaml?cardURL=" + Uri.EscapeDataString(cardClicked.DetailURL)
                    + "&cardName=" + Uri.EscapeDataString(cardClicked.Name) + "&cardCost=" + Uri.EscapeDataString(cardClicked.Cost) + "&cardType=" + Uri.EscapeDataString(cardClicked.Type) + "&cardRarity=" + Uri.EscapeDataString(cardClicked.Rarity ?? "") , UriKind.Relative));
            } 
        }
        #endregion

        #region edit deck functionality
        /// <summary>
        /// Deletes the deck and navigates back to the deck overview
        /// </summary>
        private void DeleteDeck()
        {
            // Deleted before navigating, so the overview lists the decks without this one;
            // deckDeleted=true tells the overview where it came from.
            vm.DeleteDeck(currentDeck);
            NavigationService.Navigate(new Uri("/Views/DeckListOverview.xaml?deckDeleted=true", UriKind.Relative));
        }
        
        /// <summary>
        /// Creates a messagebox to ask for confirmation
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeleteDeck_Click(object sender, EventArgs e)
        {
            // The No command does nothing, so the box just closes.
            NotificationBox.Show("Confirm delete", "Are you sure you want to delete this deck?", new[] { new NotificationBoxCommand("Yes", DeleteDeckDelegate), new NotificationBoxCommand("No", () => { return; }) });
        }

        /// <summary>
        /// Toggles request for renaming mode
        /// </summary>
        private void RenameDeck_Click(object sender, EventArgs e)
        {
            // Each menu tap flips the mode, so a second tap hides the rename controls again.
            RenameMode = !RenameMode;
            showRenameMode(RenameMode);
        }

        /// <summary>
        /// Adds or removes the textbox and rename button
        /// </summary>
        /// <param name="Renamemode">Active (true) or inactive (false)</param>
        private void showRenameMode(bool Renamemode)
        {
            // This reads the RenameMode field, not the Renamemode parameter; both hold the same
            // value when called from RenameDeck_Click.
            if (RenameMode)
            {
                // The 80-pixel bottom margin keeps the card list clear of the rename row, which
                // sits at the bottom of the same grid row.
                ContentPanel.Margin = new Thickness(12, 0, 12, 80);

                RenameBox.Visibility = System.Windows.Visibility.Visible;
                RenameBox.IsEnabled = true;

                RenameButton.Visibility = System.Windows.Visibility.Visible;
                RenameButton.IsEnabled = true;

            }
            else
            {
                ContentPanel.Margin = new Thickness(12, 0, 12, 0);

                RenameBox.Visibility = System.Windows.Visibility.Collapsed;
                RenameBox.IsEnabled = false;

                RenameButton.Visibility = System.Windows.Visibility.Collapsed;
                RenameButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// Renames the current deck
        /// </summary>
        private void RenameButton_Click(object sender, EventArgs e)
        {
            // Checked first so that two decks never share a name, since other pages find a deck by
            // its name.
            if (vm.DeckExists(RenameBox.Text))
            {
                MessageBox.Show("A deck with that name already exists.");
                return;
            }
            else
            {
                vm.RenameDeck(currentDeck, RenameBox.Text);
                // The title is set by hand because it is not bound to the deck name.
                PageTitle.Text = "Deck: " + currentDeck.Name;
            }
        }

        /// <summary>
        /// turns the edit mode on (or off)
        /// </summary>
        private void EditDeck_Click(object sender, EventArgs e)
        {
            // The deck's EditMode, not the page's, drives the row buttons through each card's
            // parentDeck binding.
            currentDeck.EditMode = !currentDeck.EditMode;
        }
        #endregion

        #region editcard methods
        // helper method that raises the property changed event
        private void RaisePropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region buttonpressed event methods
        /// <summary>
        /// Removes a card from the stack
        /// </summary>
        private void removeButton_click(object sender, RoutedEventArgs e)
        {
            Button b = (Button)e.OriginalSource;
            MagicCard cardClicked = (MagicCard)b.DataContext;
            if (cardClicked != null)
            {
                currentDeck.Cards.Remove(cardClicked);
            }
        }

        /// <summary>
        /// Decreases the count of a card when the decrease button is pressed
        /// </summary>
        private void decreaseButton_click(object sender, RoutedEventArgs e)
        {
            Button b = (Button)e.OriginalSource;
            MagicCard cardClicked = (MagicCard)b.DataContext;
            if (cardClicked != null)
            {
                // One tap takes the count from 1 to 0, which then removes the card; the count
                // never stays at zero.
                cardClicked.Count -= 1;
                //remove the card from the deck if the count goes under one
                if (cardClicked.Count < 1)
                    {
                    currentDeck.Cards.Remove(cardClicked);
                }
            }
        }

        /// <summary>
        /// Increases the count of a card when the increase button is pressed
        /// </summary>
        private void increaseButton_click(object sender, RoutedEventArgs e)
        {
            Button b = (Button)e.OriginalSource;
            MagicCard cardClicked = (MagicCard)b.DataContext;
            if (cardClicked != null)
            {
                cardClicked.Count += 1;
            }
        }
        #endregion
    }
}
