/*
 * String keys naming booster kinds; concrete boosters pass one to the BoosterInteraction base
 * constructor.
 */
namespace com.nova.core.gameEngine.boosters {
    public class BoosterType {
		public const string BOOSTER_POINT = "boosterPoint";
		public const string BOOSTER_SHREDDER = "boosterShredder";
		public const string BOOSTER_VERTICAL = "boosterVertical";
		public const string BOOSTER_HORIZONTAL = "boosterHorizontal";
	}
}
