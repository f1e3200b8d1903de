using com.nova.core.utils.PlatformEngine;
using UnityEngine;
using com.nova.core.util;
using com.nova.core.events;
using com.nova.core.gameEngine.gameEngineEvents;
using com.nova.core.gameEngine.events.@field;
using com.nova.core.gameEngine.commonEngine.combinations;
using com.nova.core.utils.pattern;
using com.nova.core.gameEngine.events.booster;
using com.nova.core.gameEngine.events.tact;
using com.nova.core.gameEngine.gameObjects.individuals.tact;
using com.nova.core.gameEngine.gameObjects.properties.concrete;
using com.nova.core.gameEngine.gameObjects.properties;
using com.nova.core.gameEngine.times.timeEvent;
using com.nova.core.samples.common;
using com.nova.core.gameEngine.gameEngineEvents.commands;
using com.nova.core.gameEngine.gameEngineEvents.commands.errors;
using com.nova.core.utils.asyncProcess;
using com.nova.core.utils.asyncProcess.impl;
using com.nova.core.gameEngine.gameObjects.individuals.booster;
using com.nova.core.utils;
using com.nova.core.gameEngine.interferences.booster;
using com.nova.core.gameEngine.commonEngine;
using com.nova.core.gameEngine.commonEngine.transformation;
using com.nova.core.gameEngine.gameObjects.individuals;
using com.nova.core.gameEngine.events.booster.transform;
using com.nova.core.gameEngine.events.match;
using com.nova.core.renderEngine.sprite.animations.spooling;
using com.nova.core.renderEngine.sprite.animations;
using com.nova.core.gameEngine.commonEngine.factories;
using com.nova.core.gameEngine.gameObjects.individuals.composite;
using com.nova.core.gameEngine.interferences.icon;
using com.nova.core.util.pattern;
using com.nova.core.gameEngine.match.combinations;
using com.nova.core.gameEngine.match;

namespace com.nova.core.gameEngine.match
{
    /// <summary>
    /// Engine whose combination search is Match3Combination. Init adds nothing beyond the base, so
    /// pattern order and matching rules live in Match3Combination.
    /// </summary>
    public class Match3Engine : GameEngine
    {
        public Match3Engine()
        {
            _combinations = new Match3Combination();
        }

        public override void Init()
        {
            base.Init();
        }

    }
}
