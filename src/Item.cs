using UnityEngine;
using System.Collections;

/// <summary>
/// One piece. type is its base colour 0..5 (ItemType.Special for the colour bomb), also for the
/// coloured line and cross pieces; defaultImage is "Item1".."Item6" for a plain piece and
/// "&lt;base&gt;-HLine", "-VLine", "-Cross" for the specials, "Item-Special" for the bomb.
/// </summary>
public class Item
{
	public ItemType type;
	public string defaultImage;
	public Square staySquare;
	public ItemObject itemObject;

	public Item(ItemType _type)
	{
		int nType = (int)_type;
		string strKind = string.Empty;

		if( _type == ItemType.Special )
		{
			type = ItemType.Special;
		}
		else if( nType >= (int)ItemType.bcross )
		{
			type = (ItemType)(nType - (int)ItemType.bcross);
			strKind = "-Cross";
		}
		else if( nType >= (int)ItemType.hbline )
		{
			// h and v alternate per colour: hbline, vbline, hgline, ...
			type = (ItemType)((nType - (int)ItemType.hbline) / 2);
			strKind = ((nType - (int)ItemType.hbline) % 2 == 0) ? "-HLine" : "-VLine";
		}
		else
		{
			type = _type;
		}

		string strName = "Special";
		if( type == ItemType.Special )
		{
			defaultImage = "Item-Special";
		}
		else
		{
			strName = string.Format("Item{0}", (int)type + 1);
			defaultImage = strName + strKind;
		}

		GameObject obj = new GameObject(strName);
		obj.transform.parent = GameObject.Find("Panel").transform;
		// grows in by its TweenScale
		obj.transform.localScale = Vector3.zero;

		itemObject = obj.AddComponent<ItemObject>();
		itemObject.itemScript = this;
		obj.AddComponent<BoxCollider>();
		TweenScale tween = obj.AddComponent<TweenScale>();
		tween.from = Vector3.zero;
		tween.to = Vector3.one;
		tween.duration = 0.2f;
		UISprite sprite = obj.AddComponent<UISprite>();
		sprite.spriteName = defaultImage;
	}

	public void SetPosition(Vector3 pos)
	{
		itemObject.transform.localPosition = pos;
	}

	public void SetStaySquare(Square square)
	{
		square.item = this;
		staySquare = square;
		SetPosition(new Vector3(square.PositionX, square.PositionY, square.PositionZ));
	}

	/// <summary>
	/// The opening fill: the piece falls in from above the board.
	/// </summary>
	public void StartDropIn(Square square)
	{
		SetPosition(new Vector3(square.PositionX, square.PositionY + 70*Map.maxRow, square.PositionZ));
		MoveTo(square);
	}

	public void DropIn(Square square)
	{
		MoveTo(square);
	}

	// a refill spawned above the square
	public void DropIn2(Square square)
	{
		MoveTo(square);
	}

	// a diagonal slide
	public void DropIn3(Square square)
	{
		MoveTo(square);
	}

	/// <summary>
	/// Registers the piece in the square at once and moves it there, 0.1 s a cell.
	/// </summary>
	private void MoveTo(Square square)
	{
		square.item = this;
		staySquare = square;

		Vector3 pos = new Vector3(square.PositionX, square.PositionY, square.PositionZ);
		float fTime = Vector3.Distance(itemObject.transform.localPosition, pos) / 700f;
		TweenPosition.Begin(itemObject.gameObject, fTime, pos);
	}

	/// <summary>
	/// The reshuffle: the target keeps its place in its square and takes this piece's looks.
	/// </summary>
	public void Replace(Item target)
	{
		GameObject.Destroy(target.itemObject.gameObject);

		target.type = type;
		target.defaultImage = defaultImage;
		target.itemObject = itemObject;
		itemObject.itemScript = target;
	}

	/// <summary>
	/// Shows a match's score at the piece and adds it to the level's score.
	/// </summary>
	public void ShowScore(ItemObject at, int nScore)
	{
		GameObject obj = new GameObject("Label (ShowScore)");
		obj.transform.parent = GameObject.Find("Panel").transform;
		if( null != at )
		{
			obj.transform.localPosition = at.transform.localPosition;
		}
		UILabel label = obj.AddComponent<UILabel>();
		label.text = nScore.ToString();
		GamePlay.Instance.StartCoroutine(HideScore(obj));

		MissionManager.Instance.AddScore(nScore, MissionType.Score);
		GamePlay.Instance.AddScore(nScore);
	}

	private IEnumerator HideScore(GameObject obj)
	{
		yield return new WaitForSeconds(0.5f);
		GameObject.Destroy(obj);
	}
}
