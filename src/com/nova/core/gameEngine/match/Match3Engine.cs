/*
 * Match-3 variant of GameEngine whose only addition is installing a Match3Combination as its
 * combination finder.
 */
using UnityEngine;
using com.nova.core.events;
using com.nova.core.gameEngine.gameEngineEvents;
using com.nova.core.gameEngine.events.@field;
using com.nova.core.gameEngine.commonEngine.combinations;
using com.nova.core.gameEngine.gameObjects.individuals.tact;
using com.nova.core.gameEngine.gameObjects.properties.concrete;
using com.nova.core.gameEngine.gameObjects.properties;
using com.nova.core.utils;
using com.nova.core.gameEngine.commonEngine;
using com.nova.core.gameEngine.gameObjects.individuals;
using com.nova.core.gameEngine.gameObjects.individuals.composite;
using com.nova.core.gameEngine.match.combinations;
using com.nova.core.gameEngine.match;

namespace com.nova.core.gameEngine.match
{
    public class Match3Engine : GameEngine
    {
        public Match3Engine()
        {
            // Set in the constructor so it is in place before Init runs. Init adds nothing beyond
            // base.Init.
            _combinations = new Match3Combination();
        }

        public override void Init()
        {
            base.Init();
        }

    }
}
