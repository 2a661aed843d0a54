using System;
#if UNITY_EDITOR || !NET_4_0
#endif

namespace DragonBones
{
	/**
	 * @language zh_CN
	 * 骨骼呈现的类型。
     * @version DragonBones 4.5
	 */
	public enum OffsetMode
	{
		/**
		 * @language zh_CN
		 * 不继承父辈的偏移模式
         * @version DragonBones 4.5
		 */
		None,
		/**
		 * @language zh_CN
		 * 混合父辈的偏移量
         * @version DragonBones 4.5
		 */
		Additive,
		/**
		 * @language zh_CN
		 * 替换父辈的偏移量
         * @version DragonBones 4.5
		 */
		Override
	}

	public enum AnimationFadeOutMode
	{
		None,
		SameLayer,
		SameGroup,
		SameLayerAndGroup,
		All,
		Single
	}

	/*补间类型。*/
	public enum TweenType
	{
		None,
		Line,
		Curve,
		QuadIn,
		QuadOut,
		QuadInOut
	}

	/*动画数据。*/
	public enum ActionType
	{
		Play,
		Frame = 10,
		Sound
	}

	internal enum OutCode
	{
		InSide = 0,
		Left = 1,
		Right = 2,
		Top = 4,
		Bottom = 8
	}

	internal enum TweenState
	{
		None,
		Once,
		Always
	}
}
