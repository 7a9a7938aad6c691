namespace AnimationOrTween
{
	/// <summary>
	/// Which direction to play the tween in.
	/// </summary>

	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// What to do with the tweener object if the direction doesn't match.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Same numbers as Direction: -1 after reverse, 1 after forward, 0 never.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	/// <summary>
	/// What to do with the target game object.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// Zero, so an unset condition does nothing.
		/// </summary>
		DoNothing = 0,
		EnableThenPlay,
	}

	/// <summary>
	/// Which event will trigger the animation.
	/// </summary>

	public enum Trigger
	{
		OnClick,								// 셀렉트 눌럿을떄 액션
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,							// 더블 클릭시 액션
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}
}
