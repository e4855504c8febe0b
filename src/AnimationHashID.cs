/*
 * Caches Animator parameter hashes as static ints, so other scripts can set triggers and bools by
 * hash instead of by string. The static constructor fills every field through SetupHashID before
 * any member is first used. A few fields hash a string that differs from the field's own name, so
 * the controller parameter must match the string in SetupHashID, not the field.
 */
using UnityEngine;

public static class AnimationHashID
{
    /// <summary>
    /// Each field holds the hash of the string passed to it in SetupHashID; the Animator only ever
    /// sees that hash.
    /// </summary>
    public static int TriggerClassicMode;
    public static int TriggerStrategyMode;
    public static int TriggerGameExit;
    public static int TriggerGameRestart;
    public static int TriggerExitSubMenu;
    public static int TriggerGameSetting;
    public static int HasSaveData;
    public static int TriggerLeftHandSetting;
    public static int TriggerRightHandSetting;
    public static int TriggerNotificationOn;
    public static int TriggerNotificationOff;
    public static int TriggerSoundOn;
    public static int TriggerSoundOff;
    public static int TriggerBestScore;
    public static int TriggerLandscapeLayout;
    public static int TriggerTabletLandscapeLayout;
    public static int TriggerLandscapeSmallLayout;
    public static int TriggerPortraitLayout;
    public static int TriggerPhoneLandscapeStrategyLayout;
    public static int TapCardTrigger;
    public static int DragCardTrigger;
    public static int ScoreTrigger;
    public static int GodRayTrigger;
    public static int TriggerGameScreenPrompt;
    public static int TriggerGameTutorial;
    public static int TriggerExitAnimation;
    public static int TriggerScaleIn;
    public static int TriggerScaleOut;
    public static int TriggerCalculateBonusPoint;
    public static int TriggerAutoCompletePortrait;
    public static int TriggerAutoCompleteLandscape;
    public static int TriggerAutoCompleteOff;
    public static int DrawnCardSelected;


    /// <summary>
    /// Animator.StringToHash is deterministic, so calling this again just recomputes the same
    /// values. A field added above but not assigned here keeps its default of 0.
    /// </summary>
    public static void SetupHashID()
    {
        TriggerClassicMode = Animator.StringToHash("TriggerClassicMode");
        TriggerStrategyMode = Animator.StringToHash("TriggerStrategyMode");
        // The hashed string is "GameExit", not the field name, so the controller parameter must be
        // named "GameExit". GameRestart on the next line works the same way.
        TriggerGameExit = Animator.StringToHash("GameExit");
        TriggerGameRestart = Animator.StringToHash("GameRestart");
        TriggerExitSubMenu = Animator.StringToHash("TriggerExitSubMenu");
        TriggerGameSetting = Animator.StringToHash("TriggerGameSetting");
        HasSaveData = Animator.StringToHash("HasSaveData");
        TriggerLeftHandSetting = Animator.StringToHash("TriggerLeftHandSetting");
        TriggerRightHandSetting = Animator.StringToHash("TriggerRightHandSetting");
        TriggerNotificationOn = Animator.StringToHash("TriggerNotificationOn");
        TriggerNotificationOff = Animator.StringToHash("TriggerNotificationOff");
        TriggerSoundOn = Animator.StringToHash("TriggerSoundOn");
        TriggerSoundOff = Animator.StringToHash("TriggerSoundOff");
        TriggerBestScore = Animator.StringToHash("TriggerBestScore");
        TapCardTrigger = Animator.StringToHash("TapCardTrigger");
        DragCardTrigger = Animator.StringToHash("DragCardTrigger");
        ScoreTrigger = Animator.StringToHash("ScoreTrigger");
        TriggerLandscapeLayout = Animator.StringToHash("TriggerLandscapeLayout");
        TriggerTabletLandscapeLayout = Animator.StringToHash("TriggerTabletLandscapeLayout");
        // This hashes "TriggerLandscapeSmall.On", so the field name and the controller parameter
        // differ here too.
        TriggerLandscapeSmallLayout = Animator.StringToHash("TriggerLandscapeSmall.On");
        TriggerPortraitLayout = Animator.StringToHash("TriggerPortraitLayout");
        TriggerPhoneLandscapeStrategyLayout = Animator.StringToHash("TriggerPhoneLandscapeStrategyLayout");
        TriggerGameScreenPrompt = Animator.StringToHash("TriggerGameScreenPrompt");
        TriggerGameTutorial = Animator.StringToHash("TriggerGameTutorial");
        TriggerExitAnimation = Animator.StringToHash("TriggerExitAnimation");
        TriggerScaleIn = Animator.StringToHash("TriggerScaleIn");
        TriggerScaleOut = Animator.StringToHash("TriggerScaleOut");
        TriggerCalculateBonusPoint = Animator.StringToHash("TriggerCalculateBonusPoint");
        TriggerAutoCompletePortrait = Animator.StringToHash("TriggerAutoCompletePortrait");
        TriggerAutoCompleteLandscape = Animator.StringToHash("TriggerAutoCompleteLandscape");
        TriggerAutoCompleteOff = Animator.StringToHash("TriggerAutoCompleteOff");
        DrawnCardSelected = Animator.StringToHash("DrawnCardSelected");
    }

    /// <summary>
    /// The static constructor runs once, before the first use of any member of the class. By the
    /// time a caller reads a field, SetupHashID has already filled it.
    /// </summary>
    static AnimationHashID()
    {
        SetupHashID();
    }
}
