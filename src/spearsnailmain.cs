/*
 * Sets up the mod as a BepInEx plugin. OnEnable subscribes handlers to the game's mod-init,
 * resource-unload and mods-disabled events, and registers a Fisobs content entry. On mod init, one
 * handler loads two texture atlases if they are absent, and another builds and applies
 * PoisonSpearHooks once, guarded by _initialized. Resource unload removes those atlases again.
 * When this mod's GUID appears among newly disabled mods, the sandbox unlock is removed and the
 * custom enum values are unregistered.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using IL;
using On;

namespace spearsnail;

using BepInEx;
using BepInEx.Logging;
using Fisobs.Core;
using System.Diagnostics.CodeAnalysis;
using System.Security;

using RWCustom;
using Random = UnityEngine.Random;

[BepInPlugin(PLUGIN_GUID, PLUGIN_NAME, PLUGIN_VERSION)]

#pragma warning disable CS0618

public partial class spearsnailmain : BaseUnityPlugin
{
    /// <summary>
    /// Static copy of the instance Logger, assigned in OnEnable so static code can log; new hides
    /// the inherited member.
    /// </summary>
    [AllowNull] internal static new ManualLogSource logger;
    public const string PLUGIN_GUID = "seldano.spearsnail";
    public const string PLUGIN_NAME = "Spear Snail";
    public const string PLUGIN_VERSION = "1.1.0";
    private bool _initialized;

    void LogInfo(object ex) => Logger.LogInfo(ex);

    // Runs as soon as the mod is enabled.
    public void OnEnable()
    {
        

        // Name and version are joined with no separator, which gives "Spear Snail1.1.0".
        LogInfo($"Wake up {PLUGIN_NAME}{PLUGIN_VERSION}");

        // Initialise stuff
        On.RainWorld.OnModsInit += RainWorld_OnModsInit;
        // Both handlers hang on the same event, and each calls orig before doing its own work.
        On.RainWorld.OnModsInit += RainWorld_invokeOnModsInit;
        On.RainWorld.UnloadResources += removeAssets;
       
        logger = Logger;
        
        On.RainWorld.OnModsDisabled += (orig, self, newlyDisabledMods) =>
        {
            orig(self, newlyDisabledMods);
            for (int i = 0; i < newlyDisabledMods.Length; i++)
            {
                if (newlyDisabledMods[i].id == PLUGIN_GUID)
                {
                    // Perform your mod disable action
                    
                    if (MultiplayerUnlocks.CreatureUnlockList.Contains(SandboxUnlockID.SpearSnail))
                        MultiplayerUnlocks.CreatureUnlockList.Remove(SandboxUnlockID.SpearSnail);
                    SandboxUnlockID.UnregisterValues();
                    CustomTemplates.UnregisterValues();
                    return;
                }
            }
        };
        
        Content.Register(new SpearSnailCritob());

       
        
       
    }
    private void RainWorld_invokeOnModsInit (On.RainWorld.orig_OnModsInit orig, RainWorld self)
    {
        orig(self);

        // BepInEx have finalized to get mod start
        if (!Futile.atlasManager.DoesContainAtlas("Conesnail"))
        {
            Logger.LogMessage(" LOADED ASSETS Spear Snail ConeSnail");
            Futile.atlasManager.LoadAtlas("atlases/Conesnail");

        }

        if (!Futile.atlasManager.DoesContainAtlas("BiospearGradient"))
        {
            Logger.LogMessage(" LOADED ASSETS Spear Snail BiospearGradient");
            Futile.atlasManager.LoadAtlas("atlases/BiospearGradient");

        }


    }
    private void removeAssets(On.RainWorld.orig_UnloadResources orig, RainWorld self)
    {

        orig(self);

        if (Futile.atlasManager.DoesContainAtlas("Conesnail"))
        {
            Futile.atlasManager.UnloadAtlas("Conesnail");

        }
        if (Futile.atlasManager.DoesContainAtlas("BiospearGradient"))
        {
            Futile.atlasManager.UnloadAtlas("BiospearGradient");

        }

    }

    private void RainWorld_OnModsInit(On.RainWorld.orig_OnModsInit orig, RainWorld self)
    {
        orig(self);



        try
        {
            // The flag is set before Apply runs, so a later init call skips Apply even if this
            // attempt threw; the catch only logs.
            if (_initialized) return;

            _initialized = true;

            PoisonSpearHooks hooks = new PoisonSpearHooks();
            hooks.Apply();
        }
        catch (Exception e)
        {
            Logger.LogError(e);
            Logger.LogMessage("FAIL trying to load Spear Snail");
        }

    }
}
