/// <summary>
/// Declares the shared enums for account kinds, board item effects, game mode and state, gender,
/// piece colours with their line and cross forms, mission goals and board square kinds; they hold
/// no logic, so the order of members and the explicit values decide the numbers other code sees.
/// </summary>
public enum AccountType {
		ANONYMOUS,
		REGISTERED,
		SINA_WEIBO,
		QQ,
		QQ_WEIBO,
		ND91,
		/// <summary>
		/// TYPE1 jumps to 11, so the values 6 to 10 belong to no member.
		/// </summary>
		TYPE1 = 11,
		TYPE2 = 12,
		TYPE3 = 13,
		TYPE4 = 14,
		TYPE5 = 15,
		TYPE6 = 16,
		TYPE7 = 17,
		TYPE8 = 18,
		TYPE9 = 19,
		TYPE10 = 20
	};


public enum E_ITEM_TYPE{
	E_ITEM_BREAK,	//	0 - 일반 블럭카운트 감소
	E_ITEM_CHANGE,	//	1 - 색상 변경
	E_ITEM_TURN,	//	2 - 회전
	E_ITEM_DLINE, 	//	3 - 라인 블럭카운트 감소
	E_ITEM_AREA,	//	4 - 지역 범위 아이템
	E_ITEM_SPECIAL, //	5 - 스페셜 라인, 크로스
	/// <summary>
	/// TOTAL follows the six item kinds, so its value, 6, equals their count.
	/// </summary>
	TOTAL,
	
}

public enum GameMode
{
	TimeLimit = 0,
	MoveLimit,
}

public enum GameState
{
	WaitConfirm = 0,
	Ready,
	LoadLevel,
	Playing,
	GameOver
}

public enum Gender
{
	UNKNOW,
	MALE,
	FEMALE,

}
public enum ItemSubType {
	normal,
	special,
}

public enum ItemType {
	blue,
	green,
	purple,
	red,
	yellow,
	orange,
	hbline,
	vbline,
	hgline,
	vgline,
	hpline,
	vpline,
	hrline,
	vrline,
	hyline,
	vyline,
	holine,
	voline,
	bcross,
	gcross,
	pcross,
	rcross,
	ycross,
	ocross,
	Special,
}

public enum MissionType {
	Score,
	MBlock_,
	MBox_,
	Ring
}

public enum SquareType 
{
	empty,
	normal,
	plate,
	block_stone,
	block_stone2,
	block_glass,
	block_glass2,
	block_boss,
	block_emptyblock,
	block_emptynormal,
	block_choco,
	block_stoneX2,
	block_stone2X2,
	block_bossattack1,
}
