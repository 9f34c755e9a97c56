/*
 * Wraps one shop entry's scene object. The constructor reads the name and price from that object,
 * and the Selected and Bought setters keep its "Check" and "Disabled" children in step with the
 * flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItem
{
	public int ItemID;
	
	private bool _selected;
	private bool _bought;
	public ItemType Type;
	public Transform ItemTransform;
	public string Name;
	public int Price;

	public ShopItem(int id, bool selected, bool bought, ItemType type, Transform transform)
	{
		ItemTransform=transform;
		ItemID=id;
		Selected=selected;
		Bought=bought;
		Type=type;
		try
		{
			// The name is the third underscore-separated part, so "3_Char_Robot" gives "Robot";
			// fewer parts give "NoName".
			Name=ItemTransform.gameObject.name.Split('_')[2];
		}catch
		{
			Name="NoName";
		}
		Price=0;
		// The price stays 0 for bought items or for a label that is not an integer.
		if(!bought)
		{
			Transform disabled=ItemTransform.FindChild("Disabled");
			if(disabled.FindChild("Price")!=null)
			{
				int.TryParse(disabled.FindChild("Price").GetChild(0).GetComponent<Text>().text,out Price);
			}
		}
	}
	
	public bool Selected
	{
		get
		{
			return _selected;
		}
		set
		{
			_selected=value;
			ItemTransform.FindChild("Check").gameObject.SetActive(value);
		}
	}

	public bool Bought
	{
		get
		{
			return _bought;
		}
		set
		{
			_bought=value;
			ItemTransform.FindChild("Disabled").gameObject.SetActive(!value);
		}
	}
}
