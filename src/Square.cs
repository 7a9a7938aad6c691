using UnityEngine;

/// <summary>
/// One board cell: its type, the piece it holds, and its objects under "Panel" (the cell itself with
/// a SquareObject, and the back tile drawn at its lower-left corner).
/// </summary>
public class Square
{
	public int row;
	public int col;
	public SquareType type;
	public Item item;

	private Transform m_Parent;
	private GameObject m_SquareObj;
	private GameObject m_BackObj;

	public Square(int _row, int _col, SquareType _type)
	{
		row = _row;
		col = _col;
		type = _type;
	}

	// local position under Panel, 70 apart
	public float PositionX
	{
		get { return Map.MAP_START_X + 70*col; }
	}

	public float PositionY
	{
		get { return Map.MAP_START_Y + 70*row; }
	}

	public float PositionZ
	{
		get { return 0; }
	}

	public void SetParent(Transform parent)
	{
		m_Parent = parent;
		LoadObject();
	}

	/// <summary>
	/// Builds or refreshes the cell's own object for its type. An empty cell has none.
	/// </summary>
	public void LoadObject()
	{
		if( type == SquareType.empty )
		{
			if( null != m_SquareObj )
			{
				GameObject.Destroy(m_SquareObj);
				m_SquareObj = null;
			}
			return;
		}

		if( null == m_SquareObj )
		{
			m_SquareObj = new GameObject("Square");
			m_SquareObj.transform.parent = m_Parent;
			m_SquareObj.transform.localPosition = new Vector3(PositionX, PositionY, PositionZ);
			m_SquareObj.AddComponent<UISprite>();
			m_SquareObj.AddComponent<BoxCollider>();
			SquareObject squareObject = m_SquareObj.AddComponent<SquareObject>();
			squareObject.squareScript = this;
		}

		UISprite sprite = m_SquareObj.GetComponent<UISprite>();
		sprite.spriteName = type.ToString();
	}

	/// <summary>
	/// The back tile 1..15 at the corner between this cell and its left and lower neighbours.
	/// </summary>
	public void LoadObjectBack(int nCheck)
	{
		string strName = string.Format("Tile_{0}", nCheck);
		m_BackObj = new GameObject(strName);
		m_BackObj.transform.parent = m_Parent;
		m_BackObj.transform.localPosition = new Vector3(PositionX - 35, PositionY - 35, PositionZ);
		UISprite sprite = m_BackObj.AddComponent<UISprite>();
		sprite.spriteName = strName;
	}

	// a piece stands here and may leave by a swap, a fall or a match
	public bool CanMoveItemOut()
	{
		if( type == SquareType.normal || type == SquareType.plate ||
		    type == SquareType.block_emptynormal || type == SquareType.block_emptyblock ||
		    type == SquareType.block_glass || type == SquareType.block_glass2 ||
		    type == SquareType.block_bossattack1 )
		{
			return item != null;
		}
		return false;
	}

	// the cell's type lets pieces move freely, whether or not one stands here
	public bool CanMoveItemOut2()
	{
		return type == SquareType.normal || type == SquareType.plate ||
		       type == SquareType.block_emptynormal || type == SquareType.block_emptyblock;
	}

	// the cell holds pieces and is empty now
	public bool CanMoveItemIn()
	{
		if( type == SquareType.normal || type == SquareType.plate ||
		    type == SquareType.block_emptynormal || type == SquareType.block_emptyblock ||
		    type == SquareType.block_glass || type == SquareType.block_glass2 ||
		    type == SquareType.block_bossattack1 )
		{
			return item == null;
		}
		return false;
	}

	// a falling piece may pass this cell
	public bool CanMoveItemThrough()
	{
		return CanMoveItemOut2();
	}

	// a blocker: falls, refills and slides stop at it
	public bool CanDropItemOut()
	{
		return type != SquareType.empty && !CanMoveItemOut2();
	}

	public void RemoveAllObjects()
	{
		if( null != m_SquareObj )
		{
			GameObject.Destroy(m_SquareObj);
			m_SquareObj = null;
		}
		if( null != m_BackObj )
		{
			GameObject.Destroy(m_BackObj);
			m_BackObj = null;
		}
		if( null != item && null != item.itemObject )
		{
			GameObject.Destroy(item.itemObject.gameObject);
		}
		item = null;
	}
}
