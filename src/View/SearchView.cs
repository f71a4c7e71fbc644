/*
 * Lets the user type a search term, choose club and/or manager results, and shows the results in a
 * scroll list. Typing, clearing or flipping a toggle returns the view to its input state through
 * PrepareForNewSearch. Pressing search locks the inputs and dispatches OnSearchTriggered, and the
 * inputs stay locked until ShowSearchResults is called with the answer. Result rows are pooled in
 * a fixed array of 25 and reused by index across searches, so a later search only instantiates
 * rows for indices that were never filled before.
 */
using DG.Tweening;
using ELVABEX.Components;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using ELVABEX.Tools;
using strange.extensions.mediation.api;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
   public class SearchView : ViewWidget
   {
      [Inject]
      public ViewController ViewController { get; set; }
      
      [SerializeField]
      [FormerlySerializedAs("BtnClear")]
      private Button _btnClear;

      [SerializeField]
      [FormerlySerializedAs("BtnSearch")]
      private Button _btnSearch;

      [SerializeField]
      [FormerlySerializedAs("InputSearchTerm")]
      private InputField _inputSearchTerm;

      [SerializeField]
      private GameObject _prefabSearchResult;

      [SerializeField]
      [FormerlySerializedAs("ResultsList")]
      private ExtendedScrollRect _resultsList;
      
      /// <summary>
      /// Pool of row instances indexed by result position, filled from index 0 upward with no gaps,
      /// which is why PrepareForNewSearch stops at the first null slot.
      /// </summary>
      private SearchResult[] _searchResultRows;

      [SerializeField]
      [FormerlySerializedAs("ToggleClub")]
      private Toggle _toggleClub;

      [SerializeField]
      [FormerlySerializedAs("ToggleManager")]
      private Toggle _toggleManager;

      [SerializeField]
      [FormerlySerializedAs("TxtNoResults")]
      private Text _txtNoResults;

      public Signal<string, bool, bool> OnSearchTriggered = new Signal<string, bool, bool>();
      
      protected override void Start()
      {
         base.Start();

         _searchResultRows = new SearchResult[25];
         
         _inputSearchTerm.onValueChanged.AddListener(OnInputChanged);
         _toggleClub.onValueChanged.AddListener(OnClubToggleChanged);
         _toggleManager.onValueChanged.AddListener(OnManagerToggleChanged);

         // There is nothing to clear at start; OnInputChanged enables this button once the field
         // has text.
         _btnClear.interactable = false;
         _btnClear.onClick.AddListener(OnClearClicked);
         _btnSearch.onClick.AddListener(OnSearchClicked);
      }

      /// <summary>
      /// Returns the view from its results state to its input state. An active search button marks
      /// the input state, so every edit after the first returns early here. Rows are moved out of
      /// the scroll content onto the list itself and hidden rather than destroyed, so
      /// ShowSearchResults can reuse them.
      /// </summary>
      private void PrepareForNewSearch()
      {
         if (_btnSearch.gameObject.activeSelf)
            return;
         
         _txtNoResults.enabled = false;
         _btnSearch.gameObject.SetActive(true);
         _btnSearch.interactable = IsUserInputValid();
         foreach (var row in _searchResultRows)
         {
            if (row)
            {
               row.RectTransform.SetParent(_resultsList.transform, false);
               row.Hide();
            }
            else
               break;
         }
         _resultsList.gameObject.SetActive(false);
      }
      
      private void OnClearClicked()
      {
         _inputSearchTerm.text = string.Empty;
         _btnClear.interactable = false;

         PrepareForNewSearch();
      }
      
      private void OnInputChanged(string input)
      {
         PrepareForNewSearch();
         // Runs after PrepareForNewSearch so the button reflects the new text even when the view
         // was already in input state and that call returned early.
         _btnSearch.interactable = IsUserInputValid();
         _btnClear.interactable = !string.IsNullOrEmpty(_inputSearchTerm.text);
      }
      
      private void OnClubToggleChanged(bool isOn)
      {
         PrepareForNewSearch();

         // At least one toggle must stay on. Turning the last one off sets it back on, which fires
         // this listener again with true; that nested call applies the bold style, and this call
         // then returns.
         if (!isOn && !_toggleManager.isOn)
         {
            _toggleClub.isOn = true;
            return;
         }
         _toggleClub.GetComponentInChildren<Text>().fontStyle = isOn ? FontStyle.Bold : FontStyle.Normal;
      }

      private void OnManagerToggleChanged(bool isOn)
      {
         PrepareForNewSearch();
         
         // Same rule as the club toggle, mirrored.
         if (!isOn && !_toggleClub.isOn )
         {
            _toggleManager.isOn = true;
            return;
         }
         _toggleManager.GetComponentInChildren<Text>().fontStyle = isOn ? FontStyle.Bold : FontStyle.Normal;
      }

      private void OnSearchClicked()
      {
         // Hiding the search button takes the view out of input state, and locking every input
         // keeps the query unchanged until ShowSearchResults unlocks them.
         _btnSearch.gameObject.SetActive(false);
         _btnClear.interactable = false;
         _inputSearchTerm.interactable = false;
         _toggleClub.interactable = false;
         _toggleManager.interactable = false;
         
         OnSearchTriggered.Dispatch(_inputSearchTerm.text, _toggleClub.isOn, _toggleManager.isOn);
      }

      public void ShowSearchResults(SearchAggregate searchResults)
      {
         _btnClear.interactable = true;
         _inputSearchTerm.interactable = true;
         _toggleClub.interactable = true;
         _toggleManager.interactable = true;
         
         // With no results only the no-results text shows, and the search button stays hidden
         // until the next edit calls PrepareForNewSearch.
         if (searchResults.NumResults == 0)
         {
            _txtNoResults.enabled = true;
            return;
         }
            
         _resultsList.gameObject.SetActive(true);
         // yOffset stacks rows downward: with rows 60 tall, new rows are placed at 0, -60 and
         // -120, and the content ends up 180 tall.
         var yOffset = 0;
         var rowIndex = 0;
         foreach (SearchResultEntity searchResult in searchResults)
         {
            var row = _searchResultRows[rowIndex];
            if (row == null)
            {
               var child = _resultsList.content.gameObject.AddChild(_prefabSearchResult);
               row = child.GetComponent<SearchResult>();
               ViewController.AddToContext(row);
               
               // Only new rows get a position here; a reused row keeps the position it was given
               // when it was first created at this index.
               row.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -yOffset);
               _searchResultRows[rowIndex] = row;
            }
            else
            {
               row.RectTransform.SetParent(_resultsList.content, false);
               row.Show();
            }
            
            // The second argument is true for rows 0, 2, 4 and so on.
            row.SetData(searchResult, rowIndex % 2 == 0);
            yOffset += (int)row.RectTransform.rect.height;
            rowIndex++;
         }
         
         _resultsList.content.sizeDelta = new Vector2(0, yOffset);
         // A normalized position of (1,1) scrolls a ScrollRect to its top and right edges, so a
         // new result set starts at the first row.
         _resultsList.normalizedPosition = Vector2.one;
         _resultsList.UpdateVisibilityOfChildren();
      }

      private bool IsUserInputValid()
      {
         // The text needs at least four characters: "abc" leaves the search button disabled, while
         // "abcd" enables it.
         return !string.IsNullOrEmpty(_inputSearchTerm.text) && _inputSearchTerm.text.Length > 3;
      }

      protected override void OnDestroy()
      {
         _inputSearchTerm.onValueChanged.RemoveListener(OnInputChanged);
         _toggleClub.onValueChanged.RemoveListener(OnClubToggleChanged);
         _toggleManager.onValueChanged.RemoveListener(OnManagerToggleChanged);

         _btnClear.onClick.RemoveListener(OnClearClicked);
         _btnSearch.onClick.RemoveListener(OnSearchClicked);

         base.OnDestroy();
      }
   }
}
