/*
 * Runs the shop screen. Awake loads the money count, and InitializeShop builds ShopItem objects
 * from the Characters and Colors children, then passes the selected character line and fade colors
 * to GameManager. Clicks go through ItemClick, which opens the info window for unbought items or
 * changes the selection and saves the inventory. A purchase goes from BuyItemRequest to ConfirmYes
 * or ConfirmNo, and these rely on OpenedItem set by OpenItemInfoWindow.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class ShopSystem : MonoBehaviour
{
	public List<ShopItem> ShopItems=new List<ShopItem>();
	public ItemType CurrentTab=ItemType.Character;
	public int PlayerMoneyCount=0;
	public Transform ItemInfoWindow;
	/// <summary>
	/// Set in Awake; the last ShopSystem to wake replaces any earlier one.
	/// </summary>
	public static ShopSystem Instance;
	public ShopItem OpenedItem=null;

	private void Awake()
	{
		Instance=this;
		Settings set=SafeSave.LoadSettings();
		PlayerMoneyCount=set.MoneyCount;
	}

	private void Start()
	{
		// InitializeShop runs before the event is hooked, so GameManager gets its character and
		// colors even if the shop is never opened.
		InitializeShop();
		AnimationManager.OnShopWindowOpen+=AnimationManager_OnShopWindowOpen;
	}

	void AnimationManager_OnShopWindowOpen (object sender, System.EventArgs e)
	{
		transform.FindChild("Text 2").GetComponent<Text>().text="My money : "+PlayerMoneyCount;
		// Does nothing if the Characters tab is already current, because SelectTab acts only on a
		// change.
		SelectTab(0);
	}

	public void InitializeShop()
	{
		ShopItems.Clear();
		Transform CharactersTransform=transform.FindChild("Characters");
		CharactersTransform.gameObject.SetActive(true);
		Transform ColorsTransform=transform.FindChild("Colors");
		ColorsTransform.gameObject.SetActive(false);

		InventorySavedItems items=SafeSave.LoadInventoryItems();

		Transform[] characters=CharactersTransform.GetComponentsInChildren<Transform>(true);
		// GetComponentsInChildren puts the parent itself at index 0, so the loop starts at 1; the
		// true argument also includes inactive children.
		for(int i=1;i<characters.Length;i++)
		{
			string GName=characters[i].gameObject.name;
			if(!GName.Contains("_"))
				continue;
			
			// The leading part of the object name must parse as an int, or int.Parse throws.
			int id=int.Parse(GName.Split('_')[0]);
			bool select=items.SelectedItemIDs.Contains(id);
			bool buy=items.BoughtItemIDs.Contains(id);
			// Defaults to Character; only names that contain "Color" and not "Char" become Color.
			ItemType type=ItemType.Character;
			if(GName.Contains("Char"))
				type=ItemType.Character;
			else if(GName.Contains("Color"))
				type=ItemType.Color;

			ShopItems.Add(new ShopItem(id,select,buy,type,characters[i]));
		}

		Transform[] colors=ColorsTransform.GetComponentsInChildren<Transform>(true);
		for(int i=1;i<colors.Length;i++)
		{
			string GName=colors[i].gameObject.name;
			if(!GName.Contains("_"))
				continue;

			int id=int.Parse(GName.Split('_')[0]);
			bool select=items.SelectedItemIDs.Contains(id);
			bool buy=items.BoughtItemIDs.Contains(id);
			ItemType type=ItemType.Character;
			if(GName.Contains("Char"))
				type=ItemType.Character;
			else if(GName.Contains("Color"))
				type=ItemType.Color;

			ShopItems.Add(new ShopItem(id,select,buy,type,colors[i]));
		}

		// First throws if no selected Character exists; the name is lowercased, so "Robot" loads
		// CharacterLines/Line_robot.
		GameManager.Instance.CharacterResource=Resources.Load("CharacterLines/Line_"+ShopItems.First(x=>x.Selected && x.Type==ItemType.Character).Name.ToLower()) as GameObject;

		List<ShopItem> selectedColors=ShopItems.FindAll(x=>x.Selected && x.Type==ItemType.Color);
		List<ColorVariations> fadeColors=new List<ColorVariations>();
		for(int i=0;i<selectedColors.Count;i++)
		{
			try
			{
				// A third name part that is not a ColorVariations member is skipped silently.
				fadeColors.Add((ColorVariations)System.Enum.Parse(typeof(ColorVariations),selectedColors[i].ItemTransform.gameObject.name.Split('_')[2]));
			}
			catch
			{

			}
		}

		// Blue is the fallback, so FadeColors is never empty after initialization.
		if(fadeColors.Count==0)
			fadeColors.Add(ColorVariations.Blue);

		GameManager.Instance.FadeColors=fadeColors;
	}

	private void ChangeTab()
	{
		if(CurrentTab==ItemType.Character)
		{
			transform.FindChild("Characters").gameObject.SetActive(true);
			transform.FindChild("Colors").gameObject.SetActive(false);
			GameObject btn1=transform.FindChild("CharactersButton").gameObject;
			GameObject btn2=transform.FindChild("ColorsButton").gameObject;
			btn1.GetComponent<Image>().fillCenter=true;
			btn2.GetComponent<Image>().fillCenter=false;
		}else if(CurrentTab==ItemType.Color)
		{
			transform.FindChild("Characters").gameObject.SetActive(false);
			transform.FindChild("Colors").gameObject.SetActive(true);
			GameObject btn1=transform.FindChild("CharactersButton").gameObject;
			GameObject btn2=transform.FindChild("ColorsButton").gameObject;
			btn1.GetComponent<Image>().fillCenter=false;
			btn2.GetComponent<Image>().fillCenter=true;
		}
	}

	public void ItemClick(int itemID)
	{
		// Looks the item up by ItemID; with duplicate ids the first match wins.
		ShopItem item=ShopItems.FirstOrDefault(x=>x.ItemID==itemID);
		// An unbought item only opens the info window; nothing is saved.
		if(!item.Bought)
		{
			OpenItemInfoWindow(item);
			return;
		}
		if(item.Type==ItemType.Character)
		{
			// Characters act as a single choice: all are cleared, then the clicked one is
			// selected.
			List<ShopItem> characters=ShopItems.FindAll(x=>x.Type==ItemType.Character);
			for(int i=0;i<characters.Count;i++)
			{
				characters[i].Selected=false;
			}
			item.Selected=true;
			GameManager.Instance.CharacterResource=Resources.Load("CharacterLines/Line_"+item.Name.ToLower()) as GameObject;
		}
		else if(item.Type==ItemType.Color)
		{
			// Deselecting the last selected color is refused, so at least one color stays
			// selected; the inventory is still saved.
			if(item.Selected)
			{
				if(ShopItems.FindAll(x=>x.Type==ItemType.Color && x.Selected==true).Count==1)
				{
					SafeSave.SaveInventory(ShopItems);
					return;
				}
			}

			item.Selected=!item.Selected;
			List<ShopItem> colors=ShopItems.FindAll(x=>x.Type==ItemType.Color);
			List<ColorVariations> fadeColors=new List<ColorVariations>();
			// FadeColors is rebuilt from every selected, bought color whose Name parses as
			// ColorVariations.
			for(int i=0;i<colors.Count;i++)
			{
				try
				{
					if(colors[i].Selected && colors[i].Bought)
					{
						ColorVariations name=(ColorVariations)System.Enum.Parse(typeof(ColorVariations),colors[i].Name);
						fadeColors.Add(name);
					}
				}
				catch
				{

				}
			}

			GameManager.Instance.FadeColors=fadeColors;
		}

		SafeSave.SaveInventory(ShopItems);
	}

	public void SelectTab(int type)
	{
		// The int is cast straight to ItemType.
		if(CurrentTab!=(ItemType)type)
		{
			CurrentTab=(ItemType)type;
			ChangeTab();
		}
	}

	public void OpenItemInfoWindow(ShopItem item)
	{
		ItemInfoWindow.FindChild("Name_text").GetComponent<Text>().text="Name : "+item.Name;
		ItemInfoWindow.FindChild("Price_text").GetComponent<Text>().text="Price : "+item.Price;
		Transform[] images=ItemInfoWindow.FindChild("Images").GetComponentsInChildren<Transform>(true);
		string GName=item.ItemTransform.gameObject.name;
		// Shows only the preview image whose name equals the item's object name; index 0 is the
		// Images parent itself.
		for(int i=1;i<images.Length;i++)
		{
			if(images[i].name==GName)
			{
				images[i].gameObject.SetActive(true);
			}
			else
			{
				images[i].gameObject.SetActive(false);
			}
		}
		AnimationManager.Instance.ItemInfoOpen();
		OpenedItem=item;
	}

	public void CloseItemInfoWindow()
	{
		// Restores the label that BuyItemRequest may have replaced with the not-enough-money
		// message.
		ItemInfoWindow.FindChild("Buy_button").GetChild(0).GetComponent<Text>().text="Buy";
		AnimationManager.Instance.ItemInfoClose();
	}

	public void BuyItemRequest()
	{
		// Compares against the in-memory money count; a price equal to the balance is allowed.
		if(OpenedItem.Price<=PlayerMoneyCount)
		{
			Transform window=ItemInfoWindow.FindChild("Confirmation Window");
			window.gameObject.SetActive(true);
			Text text=window.FindChild("Text").GetComponent<Text>();
			text.text="Buy "+OpenedItem.Name+" ?";
			text.text=text.text.Replace("0",OpenedItem.Price.ToString());

			AnimationManager.Instance.OpenBuyConfirmWindow();
		}else
		{
			ItemInfoWindow.FindChild("Buy_button").GetChild(0).GetComponent<Text>().text="Not enough money!";
		}
	}

	public void ConfirmYes()
	{
		// Bought is set first so ItemClick takes the selection path instead of reopening the info
		// window, and it also saves the inventory.
		OpenedItem.Bought=true;
		ItemClick(OpenedItem.ItemID);
		AnimationManager.Instance.CloseBuyConfirmWindow();
		AnimationManager.Instance.ItemInfoClose();
		Text text=ItemInfoWindow.FindChild("Confirmation Window").FindChild("Text").GetComponent<Text>();
		text.text=text.text.Replace(OpenedItem.Price.ToString(),"0");
		// Money is deducted and saved only here; ConfirmNo leaves the balance unchanged.
		PlayerMoneyCount-=OpenedItem.Price;
		SafeSave.SaveSettings(PlayerMoneyCount);
		transform.FindChild("Text 2").GetComponent<Text>().text="My money : "+PlayerMoneyCount;
		OpenedItem=null;
	}

	public void ConfirmNo()
	{
		Text text=ItemInfoWindow.FindChild("Confirmation Window").FindChild("Text").GetComponent<Text>();
		text.text=text.text.Replace(OpenedItem.Price.ToString(),"0");
		AnimationManager.Instance.CloseBuyConfirmWindow();
	}
}
