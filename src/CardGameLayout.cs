/*
 * Picks card spacing, card scale and world-space anchor points for the current screen shape, for
 * use by card-game layout classes. Each value first branches on orientation: only LandscapeLeft
 * counts as landscape. In portrait it then checks for a camera aspect between 0.6 and 0.7, then
 * for the split-screen aspect, then for tablet versus phone. Anchors are viewport coordinates
 * turned into world points just in front of the camera's far clip plane. The virtual hooks do
 * nothing or return null here, and IsTablet caches the screen aspect in a static field.
 */
using System.Collections.Generic;
using CardGameFramework;
using UnityEngine;

public class CardGameLayout : MonoBehaviour
{
	[HideInInspector]
	public const float offsetOnZ = 0.0025f;
	/// <summary>
	/// Subtracted from the far clip plane to get the depth of every anchor, so a far plane of 1000
	/// puts the deck, top pile and tip layout at distance 999.9 from the camera, inside the visible
	/// range.
	/// </summary>
	[HideInInspector]
	public const float offsetOnCameraFarClipPlane = 0.1f;
	/// <summary>
	/// Starting X multipliers for a three-card draw, chosen by GameSettings.RightHandLayout in
	/// MultiplierOnXFor3CardsDraw.
	/// </summary>
	public const float FirstDrawnCardMultiplier_OnRightHand = 1.7f;
	public const float FirstDrawnCardMultiplier_OnLeftHand = 0.3f;
	public const int MultiplierOnZ = 1;
	/// <summary>
	/// -1 means not yet computed; IsTablet fills it once, outside split mode, and reuses it on
	/// every later call.
	/// </summary>
	private static float aspect = -1f;
	public Transform CardHolder;
	public Transform DeckHolder;
	public Transform DrawnCardHolder;
	public float Phone_Portrait_horizontalSpace;
	public float Phone_PortraitSmall_horizontalSpace;
	public float Tablet_Portrait_horizontalSpace;
	public float Split_Thin_horizontalSpace;
	public float Split_PortraitWide_horizontalSpace;
	public float Split_PortraitThin_horizontalSpace;
	public float Split_Thin_VerticalSpace;
	public float Phone_Portrait_verticalSpace;
	public float Tablet_Portrait_verticalSpace;
	public AnimationCurve CardAnimationCurve;
	public List<Vector3> CardSlots;
	public float ScaleCardOffset = 0.0015f;
	public float TriggerScaleMag = 500f;
	public float LargeSuitOffset = 0.01f;
	public float SmallSuitOffset = 0.005f;
	public float CardNumberOffset = 0.001f;
	public float ParallaxDuration = 0.5f;
	public float ParallaxThreshold = 0.3f;
	public float Phone_Landscape_horizontalSpace = 0.35f;
	public float Phone_Landscape_verticalSpace = 0.3f;
	public float Tablet_Landscape_horizontalSpace = 0.35f;
	public float Tablet_Landscape_verticalSpace = 0.3f;
	public float Phone_Portrait_CardScaleMultiply = 0.72f;
	public float Phone_PortraitSmall_CardScaleMultiply = 0.85f;
	public float Tablet_Portrait_CardScaleMultiply = 1f;
	public float Thin_CardScaleMultiply = 0.72f;
	public float SplitPortraitWide_CardScaleMultiply = 0.72f;
	public float SplitPortraitThin_CardScaleMultiply = 0.72f;
	public float Phone_Landscape_CardScaleMultiply = 1.3f;
	public float Tablet_Landscape_CardScaleMultiply = 1.3f;
	[HideInInspector]
	public float ShowHintDuration = 0.7f;
	public Vector2 RandomDealingAngle = new Vector2 (-8f, 8f);
	public Vector2 RandomDealingDelay = new Vector2 (0.01f, 0.05f);
	public Vector2 RandomDealingDuration = new Vector2 (0.07f, 0.75f);
	/// <summary>
	/// Viewport coordinates, where (0,0) is the bottom-left and (1,1) the top-right of the screen,
	/// turned into world points by the anchor position properties below.
	/// </summary>
	public Vector2 Phone_Portrait_DeckHolderViewPortPos = new Vector2 (0.899f, 0.869f);
	public Vector2 Phone_Portrait_TopPileViewPortPos = new Vector2 (0.17f, 0.869f);
	public Vector2 Phone_Portrait_TipLayoutViewPortPos = new Vector2 (0.5f, 0.742f);
	public Vector2 Phone_PortraitSmall_DeckHolderViewPortPos = new Vector2 (0.899f, 0.869f);
	public Vector2 Phone_PortraitSmall_TopPileViewPortPos = new Vector2 (0.17f, 0.869f);
	public Vector2 Phone_PortraitSmall_TipLayoutViewPortPos = new Vector2 (0.5f, 0.742f);
	public Vector2 Tablet_Portrait_DeckHolderViewPortPos = new Vector2 (0.899f, 0.869f);
	public Vector2 Tablet_Portrait_TopPileViewPortPos = new Vector2 (0.17f, 0.869f);
	public Vector2 Tablet_Portrait_TipLayoutViewPortPos = new Vector2 (0.5f, 0.742f);
	public Vector2 Phone_Landscape_DeckHolderViewPortPos = new Vector2 (0.567f, 0.888f);
	public Vector2 Phone_Landscape_TopPileViewPortPos = new Vector2 (0.246f, 0.888f);
	public Vector2 Phone_Landscape_TipLayoutViewPortPos = new Vector2 (0.392f, 0.888f);
	public Vector2 Phone_LandscapeSmall_DeckHolderViewPortPos = new Vector2 (0.9f, 0.82f);// only for case w=960and h=640
	public Vector2 Phone_LandscapeSmall_TopPileViewPortPos = new Vector2 (0.246f, 0.888f);// only for case w=960and h=640
	public Vector2 Phone_LandscapeSmall_TipLayoutViewPortPos = new Vector2 (0.4f, 0.82f);// only for case w=960and h=640
	public Vector2 Tablet_Landscape_DeckHolderViewPortPos = new Vector2 (0.567f, 0.888f);
	public Vector2 Tablet_Landscape_TopPileViewPortPos = new Vector2 (0.246f, 0.888f);
	public Vector2 Tablet_Landscape_TipLayoutViewPortPos = new Vector2 (0.392f, 0.888f);
	public CardGamelogic cardGameLogic;

	/// <summary>
	/// These virtual members return null or do nothing at this level, so any layout relying on them
	/// must override them.
	/// </summary>
	public virtual Transform GetTopPileTransform (int i = 0)
	{
		return null;
	}

	public virtual Transform GetDeckHolderTransform (int i = 0)
	{
		return null;
	}

	protected virtual void CalculateLandscapeLayout ()
	{
	}

	protected virtual void CalculatePortraitLayout ()
	{
	}

	protected virtual void StartDealCardLogic ()
	{
	}

	protected virtual void AdjustDrawnCardHolder (bool rightHandLayout)
	{
	}

	public virtual List<int> GetInitCardSlots ()
	{
		return null;
	}

	/// <summary>
	/// The small-aspect test runs first, so an aspect of 0.65 returns
	/// Phone_PortraitSmall_horizontalSpace even in a split-screen mode; only after that do the
	/// split modes, then tablet versus phone, decide.
	/// </summary>
	public float Portrait_horizontalSpace {
		get {
			if (Camera.main.aspect > 0.6f && Camera.main.aspect < 0.7f) {
				return Phone_PortraitSmall_horizontalSpace;
			}
			if (OrientationController.CurrentSplitAspect == OrientationController.SplitAspect.THIN) {
				return Split_Thin_horizontalSpace;
			}
			if (OrientationController.CurrentSplitAspect == OrientationController.SplitAspect.PORTRAITWIDE) {
				return Split_PortraitWide_horizontalSpace;
			}
			if (OrientationController.CurrentSplitAspect == OrientationController.SplitAspect.PORTRAITTHIN) {
				return Split_PortraitThin_horizontalSpace;
			}
			return IsTablet ? Tablet_Portrait_horizontalSpace : Phone_Portrait_horizontalSpace;
		}
	}

	/// <summary>
	/// No small-aspect check here, and THIN and PORTRAITTHIN share Split_Thin_VerticalSpace;
	/// PORTRAITWIDE falls through to the tablet or phone value.
	/// </summary>
	public float Portrait_verticalSpace {
		get {
			if (OrientationController.CurrentSplitAspect == OrientationController.SplitAspect.THIN || OrientationController.CurrentSplitAspect == OrientationController.SplitAspect.PORTRAITTHIN) {
				return Split_Thin_VerticalSpace;
			}
			return IsTablet ? Tablet_Portrait_verticalSpace : Phone_Portrait_verticalSpace;
		}
	}

	/// <summary>
	/// Any orientation other than LandscapeLeft, LandscapeRight included, gets the portrait value.
	/// </summary>
	public float HorizontalSpace {
		get {
			if (OrientationController.CurrentScreenOrientation == ScreenOrientation.LandscapeLeft) {
				return Landscape_horizontalSpace;
			}
			return Portrait_horizontalSpace;
		}
	}

	public float VerticalSpace {
		get {
			if (OrientationController.CurrentScreenOrientation == ScreenOrientation.LandscapeLeft) {
				return Landscape_verticalSpace;
			}
			return Portrait_verticalSpace;
		}
	}

	public float Landscape_horizontalSpace {
		get {
			return IsTablet ? Tablet_Landscape_horizontalSpace : Phone_Landscape_horizontalSpace;
		}
	}

	public float Landscape_verticalSpace {
		get {
			return IsTablet ? Tablet_Landscape_verticalSpace : Phone_Landscape_verticalSpace;
		}
	}

	/// <summary>
	/// Uses the same branch order as Portrait_horizontalSpace, so spacing and scale always come
	/// from the same screen case.
	/// </summary>
	public float Portrait_CardScaleMultiply {
		get {
			if (Camera.main.aspect > 0.6f && Camera.main.aspect < 0.7f) {
				return Phone_PortraitSmall_CardScaleMultiply;
			}
			if (OrientationController.CurrentSplitAspect == OrientationController.SplitAspect.THIN) {
				return Thin_CardScaleMultiply;
			}
			if (OrientationController.CurrentSplitAspect == OrientationController.SplitAspect.PORTRAITWIDE) {
				return SplitPortraitWide_CardScaleMultiply;
			}
			if (OrientationController.CurrentSplitAspect == OrientationController.SplitAspect.PORTRAITTHIN) {
				return SplitPortraitThin_CardScaleMultiply;
			}
			return IsTablet ? Tablet_Portrait_CardScaleMultiply : Phone_Portrait_CardScaleMultiply;
		}
	}

	public float Landscape_CardScaleMultiply {
		get {
			return IsTablet ? Tablet_Landscape_CardScaleMultiply : Phone_Landscape_CardScaleMultiply;
		}
	}

	public float CardScaleMultiply {
		get {
			if (OrientationController.CurrentScreenOrientation == ScreenOrientation.LandscapeLeft) {
				return Landscape_CardScaleMultiply;
			}
			return Portrait_CardScaleMultiply;
		}
	}

	/// <summary>
	/// Exact float equality: only an aspect of exactly 1.5 (960 by 640 gives 960/640 = 1.5) selects
	/// the small landscape position, and it does so before the tablet check.
	/// </summary>
	protected virtual Vector2 Get_Landscape_TipLayoutViewPortPos ()
	{
		if (Camera.main.aspect == 1.5f) {
			return Phone_LandscapeSmall_TipLayoutViewPortPos;
		}
		return IsTablet ? Tablet_Landscape_TipLayoutViewPortPos : Phone_Landscape_TipLayoutViewPortPos; 
	}

	protected virtual Vector2 Get_Landscape_TopPileViewPortPos ()
	{
		if (Camera.main.aspect == 1.5f) {
			return Phone_LandscapeSmall_TopPileViewPortPos;
		}
		return IsTablet ? Tablet_Landscape_TopPileViewPortPos : Phone_Landscape_TopPileViewPortPos; 
	}

	protected virtual Vector2 Get_Landscape_DeckHolderViewPortPos ()
	{
		if (Camera.main.aspect == 1.5f) {
			return Phone_LandscapeSmall_DeckHolderViewPortPos;
		}
		return IsTablet ? Tablet_Landscape_DeckHolderViewPortPos : Phone_Landscape_DeckHolderViewPortPos; 
	}

	/// <summary>
	/// The portrait getters use the 0.6 to 0.7 aspect range instead of the landscape 1.5 test, and
	/// have no split-screen branches.
	/// </summary>
	protected virtual Vector2 Get_Portrait_DeckHolderViewPortPos ()
	{
		if (Camera.main.aspect > 0.6f && Camera.main.aspect < 0.7f) {
			return Phone_PortraitSmall_DeckHolderViewPortPos;
		}
		return IsTablet ? Tablet_Portrait_DeckHolderViewPortPos : Phone_Portrait_DeckHolderViewPortPos;
	}

	protected virtual Vector2 Get_Portrait_TopPileViewPortPos ()
	{
		if (Camera.main.aspect > 0.6f && Camera.main.aspect < 0.7f) {
			return Phone_PortraitSmall_TopPileViewPortPos;
		}
		return IsTablet ? Tablet_Portrait_TopPileViewPortPos : Phone_Portrait_TopPileViewPortPos;
	}

	protected virtual Vector2 Get_Portrait_TipLayoutViewPortPos ()
	{
		if (Camera.main.aspect > 0.6f && Camera.main.aspect < 0.7f) {
			return Phone_PortraitSmall_TipLayoutViewPortPos;
		}
		return IsTablet ? Tablet_Portrait_TipLayoutViewPortPos : Phone_Portrait_TipLayoutViewPortPos;
	}

	/// <summary>
	/// Gives the same result as HorizontalSpace, since both pick landscape only for LandscapeLeft.
	/// </summary>
	public float GetHorizontalSpaceBetweenEachCard ()
	{
		if (OrientationController.CurrentScreenOrientation == ScreenOrientation.LandscapeLeft) {
			return Landscape_horizontalSpace;
		}
		return Portrait_horizontalSpace;
	}

	/// <summary>
	/// Chooses between the two world-space deck positions with the same LandscapeLeft rule as the
	/// spacing values.
	/// </summary>
	protected Vector3 DeckHolderPosition {
		get {
			if (OrientationController.CurrentScreenOrientation == ScreenOrientation.LandscapeLeft) {
				return Landscape_DeckHolderPosition;
			}
			return Portrait_DeckHolderPosition;
		}
	}

	/// <summary>
	/// The viewport getter is called twice, once for x and once for y, and each call checks the
	/// camera aspect again. The z of the vector is the distance from the camera in world units, not
	/// a viewport value.
	/// </summary>
	protected Vector3 Portrait_DeckHolderPosition {
		get {
			float depth = Camera.main.farClipPlane - offsetOnCameraFarClipPlane;
			return Camera.main.ViewportToWorldPoint ((new Vector3 (Get_Portrait_DeckHolderViewPortPos ().x, Get_Portrait_DeckHolderViewPortPos ().y, depth)));
		}
	}

	protected Vector3 Landscape_DeckHolderPosition {
		get {
			float depth = Camera.main.farClipPlane - offsetOnCameraFarClipPlane;
			return Camera.main.ViewportToWorldPoint ((new Vector3 (Get_Landscape_DeckHolderViewPortPos ().x, Get_Landscape_DeckHolderViewPortPos ().y, depth)));
		}
	}

	protected Vector3 TopPilePosition {
		get {
			if (OrientationController.CurrentScreenOrientation == ScreenOrientation.LandscapeLeft) {
				return Landscape_TopPilePosition;
			}
			return Portrait_TopPilePosition;
		}
	}

	/// <summary>
	/// Virtual, unlike the deck and tip-layout positions, so a derived layout can place the top
	/// pile by its own rule.
	/// </summary>
	protected virtual Vector3 Portrait_TopPilePosition {
		get {
			float depth = Camera.main.farClipPlane - offsetOnCameraFarClipPlane;
			return Camera.main.ViewportToWorldPoint ((new Vector3 (Get_Portrait_TopPileViewPortPos ().x, Get_Portrait_TopPileViewPortPos ().y, depth)));
		}
	}

	protected virtual Vector3 Landscape_TopPilePosition {
		get {
			float depth = Camera.main.farClipPlane - offsetOnCameraFarClipPlane;
			return Camera.main.ViewportToWorldPoint ((new Vector3 (Get_Landscape_TopPileViewPortPos ().x, Get_Landscape_TopPileViewPortPos ().y, depth)));
		}
	}

	protected Vector3 StartLayoutPosition {
		get {
			if (OrientationController.CurrentScreenOrientation == ScreenOrientation.LandscapeLeft) {
				return Landscape_StartLayoutPosition;
			}
			return Portrait_StartLayoutPosition;
		}
	}

	/// <summary>
	/// Tip-layout anchor used as the start position of the layout, at the same depth as the deck
	/// and top pile.
	/// </summary>
	protected Vector3 Portrait_StartLayoutPosition {
		get {
			float depth = Camera.main.farClipPlane - offsetOnCameraFarClipPlane;
			return Camera.main.ViewportToWorldPoint ((new Vector3 (Get_Portrait_TipLayoutViewPortPos ().x, Get_Portrait_TipLayoutViewPortPos ().y, depth)));
		}
	}

	protected Vector3 Landscape_StartLayoutPosition {
		get {
			float depth = Camera.main.farClipPlane - offsetOnCameraFarClipPlane;
			return Camera.main.ViewportToWorldPoint ((new Vector3 (Get_Landscape_TipLayoutViewPortPos ().x, Get_Landscape_TipLayoutViewPortPos ().y, depth)));
		}
	}

	/// <summary>
	/// In any split-screen mode this returns false at once, without computing or caching the
	/// aspect.
	/// </summary>
	public static bool IsTablet {
		get {
			if (OrientationController.CurrentSplitAspect != OrientationController.SplitAspect.NONE) {
				return false;
			}
			// The aspect is long side over short side, so it does not depend on orientation. For
			// example, 2048 by 1536 gives 1.333, which is then tested against the half-open range
			// [aspect43_min, aspect43_max). The value is cached, so later screen-size changes do
			// not update it.
			if (aspect == -1.0f) {
				float width = Screen.width;
				float height = Screen.height;
				aspect = Mathf.Max (width, height) / Mathf.Min (width, height);
			}
			return aspect >= Constants.aspect43_min && aspect < Constants.aspect43_max;
		}
	}

	/// <summary>
	/// Turns pixel sizes into inches by dividing by Screen.dpi, then takes the diagonal. For
	/// example, 1080 by 1920 at 480 dpi gives 2.25 and 4 inches, and sqrt(5.0625 + 16) is about
	/// 4.59.
	/// </summary>
	public static float DeviceDiagonalSizeInInches ()
	{
		float screenWidth = Screen.width / Screen.dpi;
		float screenHeight = Screen.height / Screen.dpi;
		float diagonalInches = Mathf.Sqrt (Mathf.Pow (screenWidth, 2) + Mathf.Pow (screenHeight, 2));

		Utilities.DebugLog ("Getting device inches: " + diagonalInches);

		return diagonalInches;
	}

	/// <summary>
	/// Gives 1.7 for a right-hand layout and 0.3 for a left-hand layout, read from GameSettings at
	/// every call.
	/// </summary>
	public float MultiplierOnXFor3CardsDraw {
		get {
			return GameSettings.RightHandLayout ? FirstDrawnCardMultiplier_OnRightHand : FirstDrawnCardMultiplier_OnLeftHand;
		}
	}

	/// <summary>
	/// Each card index moves one third of HorizontalSpace to the left. With a right-hand layout and
	/// a space of 0.3, indexes 0, 1 and 2 give x of 0.17, 0.07 and -0.03. With a left-hand layout
	/// they give 0.03, -0.07 and -0.17. Y and z stay 0.
	/// </summary>
	public Vector3 GetOffsetPositionFor3CardsDraw (int cardIndex, int numberOfMoveCards = 0)
	{
		float mult = MultiplierOnXFor3CardsDraw - cardIndex;
		return new Vector3 (mult * (HorizontalSpace / 3f), 0, 0);
	}
}
