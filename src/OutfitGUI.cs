/*
 * Draws an outfit store with Unity's immediate-mode GUI, called every OnGUI. All layout is worked
 * out in fractions of the screen, and CalculateRectangle scales it to pixels using the screen size
 * refreshed at the start of each Draw. In the Hidden state only an open button is drawn. Opening
 * pauses time and remembers the previous timeScale, and closing restores it. The Opened state
 * draws a category column and a four-column grid of the chosen category's items, with name,
 * description, price and a buy/equip label.
 */
using UnityEngine;
using System.Collections.Generic;

internal static class OutfitGUI{
	private static Vector3 mainWindowPos;
	
	private enum OutfitGUIState{
		Hidden,
		Opened
	}
	
	private static OutfitGUIState currentState;

	/// <summary>
	/// Set from the screen size by UpdateCanvas at the start of every Draw, so resizing the screen
	/// rescales the layout.
	/// </summary>
	private static Vector2 canvasSize = default(Vector2);
	private static Vector2 canvasPos = default(Vector2);
	
	private static Rect rctMainWindow;

	private static Vector2 border = new Vector2(0.05f,0.1f);
	
	/// <summary>
	/// Starts as the enum's zero value, and that category must exist in the item dictionary.
	/// </summary>
	private static Dictionary<OutfitType,OutfitItem[]> allItemDic;
	
	private static OutfitType currentCategory;
	
	private static GUIStyle textStyle = new GUIStyle();
	private static RectOffset textBorder = new RectOffset();
	
	
	private static float timeScaleBufer;
	
	
	
	public static void Draw(){
		UpdateCanvas();
		// With border (0.05, 0.1), the panel size is (0.95, 0.9) and then (0.95, 0.8) after
		// removing cb. The half border is (0.025, 0.05), so the toggle button is (0.2, 0.075) at
		// (0.775, 0.925).
		Vector2 outfitSize = new Vector2(1f - border.x,1f - border.y);
		float cb = 0.1f;
		outfitSize.y -= cb;//small top and bottom space
		
		Vector2 insideBorderHalf = border * 0.5f;
		
		Vector2 outfitPos = insideBorderHalf;
		
		Vector2 closeOrOpenButtonSize = new Vector2(cb + 0.1f,cb*0.75f);
		
		Vector2 closeOrOpenButtonPosition = new Vector2(outfitSize.x - closeOrOpenButtonSize.x ,1f - (cb*1.25f)) + outfitPos;
		
		switch(currentState){
			case OutfitGUIState.Hidden:
				if(DrawButton(closeOrOpenButtonPosition,
					closeOrOpenButtonSize,
					"open outfit store")){
					currentState = OutfitGUIState.Opened;
					// If time is already stopped, 1 is stored so that closing the store does not
					// leave the game frozen.
					timeScaleBufer = Time.timeScale;
					
					if(timeScaleBufer == 0f)
						timeScaleBufer = 1f;
					
					Time.timeScale = 0f;
				}
				// Returning here means a hidden store draws nothing but its open button.
				return;
			case OutfitGUIState.Opened:
				if(DrawButton(closeOrOpenButtonPosition,closeOrOpenButtonSize,"close")){
					currentState = OutfitGUIState.Hidden;
					Time.timeScale = timeScaleBufer;
				}
				break;
		}
		
		
		DrawRectangle(outfitPos,outfitSize,"outfit");

		Vector2 categoryPos = outfitPos + insideBorderHalf;
		// With the numbers above, the category box is at (0.05, 0.1) with size (0.2375, 0.8) −
		// (0.05, 0.1) = (0.1875, 0.7).
		Vector2 categorySize = new Vector2(outfitSize.x * 0.25f,outfitSize.y) - insideBorderHalf * 2f;
		
		DrawRectangle(categoryPos,categorySize,"category");
		
		//category items
		
		OutfitType[] allOutfitType = OutfitManager.GetOutfitTypeArray();
		

		float itemLength = allOutfitType.Length;
		
		Vector2 itemPosition = categoryPos + insideBorderHalf;
		Vector2 itemSize = categorySize - border;
		// The column height is shared equally among categories, so each of n buttons is 0.6 / n
		// high.
		itemSize.y /= itemLength;
		
		for(int i =0,j=allOutfitType.Length;i<j;i++){
			OutfitType ot = allOutfitType[i];
			if(ot == currentCategory){
				// GUI.color and GUI.backgroundColor are global and affect every later control,
				// which is why both are reset to white after the loop.
				GUI.color = Color.white;
				GUI.backgroundColor = Color.green;
			}
			else{

				Color c = UnityEngine.Color.white;
				c.a = 0.75f;
				GUI.backgroundColor = c;
				GUI.color = c;
			}
			
			if(DrawButton(itemPosition,itemSize,ot.ToString())){
				currentCategory = ot;
			}
			
			itemPosition.y += itemSize.y;
		}
		
		GUI.backgroundColor = Color.white;
		GUI.color = Color.white;
		
		Dictionary<OutfitType,OutfitItem[]> dic = OutfitManager.GetAllItemsPrefab();
		
		// A Dictionary indexer throws KeyNotFoundException if the current category has no entry.
		OutfitItem[] oit = dic[currentCategory];
		
		
		Vector2 containerPosition = categoryPos + insideBorderHalf;
		containerPosition.y = categoryPos.y;
		containerPosition.x += categorySize.x;
		// The container ends up at x 0.2625, y 0.1, with size (0.6875, 0.65), and the next line
		// raises the height to 0.7.
		Vector2 containerSize = new Vector2(outfitSize.x - categorySize.x,outfitSize.y) - insideBorderHalf * 3f;
		containerSize.y += insideBorderHalf.y;
		
		DrawRectangle(containerPosition,containerSize,"items");
		
		Vector2 items = new Vector2(0.15f,0.2f);
		
		float containerWidth = containerSize.x - border.x;
		
		float columnCount = 4f;
		
		float totalItemWidth = items.x * columnCount;
		
		// The four 0.15-wide items fill 0.6 of the usable 0.6375 width, leaving a margin of
		// 0.009375 after each item.
		float itemMargin = (containerWidth - totalItemWidth) / columnCount;
		
		
		Vector2 itemPos = containerPosition + insideBorderHalf;
		
		for(int i=0,j=oit.Length;i<j;i ++){
			// Every fourth item starts a new row. The horizontal margin is reused as the vertical
			// gap.
			if(i%columnCount == 0 && i!=0){
				itemPos.y += items.y +itemMargin;
				itemPos.x = containerPosition.x + insideBorderHalf.x;
			}
			OutfitItem outfit = oit[i];
			
			// Clicking an unowned item grants it through EarnOutfit with GOLD and then equips it,
			// while clicking an owned item only equips it.
			if(DrawButton(itemPos,items,null)){
				if(!OutfitManager.IsBought(outfit)){
					OutfitManager.EarnOutfit(outfit,OutfitItemAchieveType.GOLD);
					OutfitManager.SetOutfit(outfit);
				}else{
					OutfitManager.SetOutfit(outfit);
				}
			}
			//name and price
			textStyle.fontStyle = FontStyle.Bold;
			// textStyle is one shared static style, so each label sets every property it relies on
			// before drawing.
			textStyle.normal.textColor = Color.white;
			textStyle.fontSize = 18;
			textStyle.alignment = TextAnchor.UpperCenter;
			Vector2 namePosition = itemPos;
			Vector2 nameSize = items;
			namePosition.y += 0.04f;
			nameSize.y -= 0.04f;
			DrawLabel(namePosition,nameSize,outfit.outfitName,textStyle);
			
			float textmargin = 0.005f;

			Vector2 pricePosition = namePosition;
			pricePosition.y += 0.085f;
			pricePosition.x += textmargin;
			
			Vector2 priceSize = nameSize;
			priceSize.x -= textmargin * 2f;

			textStyle.fontStyle = FontStyle.Normal;;
			textStyle.normal.textColor = Color.gray;
			textStyle.fontSize = 12;
			textStyle.alignment = TextAnchor.UpperLeft;
			DrawLabel(pricePosition,priceSize,"Price:",textStyle);
			
			Vector2 descPosition = namePosition;
			descPosition.y += 0.05f;
			textStyle.alignment = TextAnchor.UpperCenter;
			DrawLabel(descPosition,nameSize,outfit.outfitDesc,textStyle);
			//价格：
			textStyle.alignment = TextAnchor.UpperRight;
			string moneyText = "NONE";
			Color textColor = Color.white;
			float price = 0;
			// Only the first achieve type decides the price text. For example, GOLD at 100 shows
			// "100g", and other types show "0NONE".
			switch(outfit.outfitAchiveType[0]){
				case OutfitItemAchieveType.GOLD:
					moneyText = "g";
					textColor = Color.yellow;
					outfit.GetAchiveTypeData(OutfitItemAchieveType.GOLD,out price);
					break;
				case OutfitItemAchieveType.MONEY:
					moneyText = "$";
					textColor = Color.green;
					outfit.GetAchiveTypeData(OutfitItemAchieveType.MONEY,out price);
					break;
				default:
					break;
			}
			textStyle.normal.textColor = textColor;
			DrawLabel(pricePosition,priceSize,price.ToString() + moneyText,textStyle);
			
			
			//buy or equip or equipped
			Vector2 stateButtonSize = nameSize;
			stateButtonSize.y -= textmargin * 2f;
			textStyle.fontSize = 17;
			textStyle.alignment = TextAnchor.LowerCenter;
			textStyle.fontStyle = FontStyle.Bold;
			string stateText = null;
			Color stateTextColor = Color.white;
			// The label reflects ownership and equip state as they are after this frame's click
			// has been handled.
			if(OutfitManager.IsBought(outfit)){
				if(OutfitManager.IsEquped(outfit)){
					//already equipped
					stateText = "Equipped";
					stateTextColor = Color.green;
				}else{
					//click to try and equip
					stateText = "Equip";
					stateTextColor = Color.magenta;
				}
			}else{
				//click to try and buy
				stateText = "BUY";
				stateTextColor = Color.yellow;
			}
			
			textStyle.normal.textColor = stateTextColor;
			DrawLabel(namePosition,stateButtonSize,stateText,textStyle);
			
			itemPos.x += items.x + itemMargin;
	  	}
	}
	
	

	
	#region DRAW
	private static bool DrawButton(Vector2 pos,Vector2 size,string name){
		return GUI.Button(CalculateRectangle(pos,size),name);
	}
	
	private static void DrawRectangle(Vector2 pos,Vector2 size,string name){
		GUI.Box(CalculateRectangle(pos,size),name);
	}
	
	private static void DrawLabel(Vector2 pos,Vector2 size,string name,GUIStyle style){
		GUI.Label(CalculateRectangle(pos,size),name,style);
	}
	
	#endregion
	
	private static Rect CalculateRectangle(Vector2 pos,Vector2 size){
		// For example, on a 1280×720 screen, position (0.775, 0.925) with size (0.2, 0.075)
		// becomes Rect(992, 666, 256, 54).
		return new Rect(pos.x * canvasSize.x,canvasSize.y * pos.y,canvasSize.x*size.x,canvasSize.y*size.y);
	}
	
	//call per drew
	private static void UpdateCanvas(){
		canvasSize = new Vector2((float)Screen.width,(float)Screen.height);
		canvasPos = new Vector2(0F,0f);
	}
}
