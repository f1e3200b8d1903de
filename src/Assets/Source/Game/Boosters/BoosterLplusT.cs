/*
 * A singleton booster that, when used, spends one charge and asks the core engine to insert two
 * combos, "comboL" and then "comboT", through the external-interaction entry point. The static
 * field initializer creates the only instance, and any later construction throws. It subscribes to
 * the localization-change event so its hint text follows the current language.
 */
using System;
using System.Collections.Generic;
using com.nova.core.gameEngine.externalInteraction;
using com.nova.core;

namespace Assets.Source.Game.Boosters
{
    public class BoosterLplusT : Booster
    {
        public BoosterLplusT()
        {
            if (_instance != null)
            {
                throw new System.Exception("cant create another instance");
            }

            icon = GameConfig.BOOSTER_ICON_L_PLUS_T;
            levelNeed = 35;
            id = 13;
            type = Booster.Type.L_PLUS_T;
            chooseOnLevelStart = true;
            title = Localization.t("booster_title_" + id);
            hintText = Localization.t("hint_11");
            GameEvents.OnLocanizationChanged += UpdateLocalization;
            UpdateLocalization();
            disabledOnLevels = new List<TaskManager.Type>();
        }

        private static BoosterLplusT _instance = new BoosterLplusT();
        public static BoosterLplusT instance
        {
            get
            {
                return _instance;
            }
        }

        public void UpdateLocalization()
        {
            hintText = Localization.t("hint_11");
        }

        public override void activate()
        {
            // The charge is spent and the count display refreshed before base.activate runs and
            // before either combo is requested.
            count--;
            UpdateCount();
            base.activate();
            var pluginBoost = new InsertBooster("comboL");
            CoreEngineFrontController.ExternalInteraction(pluginBoost);

            pluginBoost = new InsertBooster("comboT");
            CoreEngineFrontController.ExternalInteraction(pluginBoost);
        }
    }
}
