/*
 * Plays the Spine animation for a tool, counts plays against a target count, and posts events when
 * the count is reached. Start subscribes to the skeleton's events. PlayCharacterAnimation starts a
 * play, and OnComplete sets the idle loop and decides whether the tool is done. When the current
 * stage's last property is done, it posts ExitGame. IsFinishAnimation is the flag shared between
 * the two.
 */
using System;
using Spine;
using Spine.Unity;
using UnityEngine;
using ZendaRa;

/// <summary>
/// Plays the character's reaction to a tool, posts its Spine events and tells when the tool is done.
/// </summary>
public class GameCharacter : MonoBehaviour
{
    /// <summary>
    /// Starts true, so a completion that arrives before any tool has played is ignored.
    /// </summary>
    public bool IsFinishAnimation = true;

    private SkeletonAnimation skeletonAnimation;
    private string playingTool;
    private int playCount;
    private int targetCount;

    private void Start()
    {
        skeletonAnimation = GetComponent<SkeletonAnimation>();
        skeletonAnimation.AnimationState.Event += OnSpineEvent;
        skeletonAnimation.AnimationState.Complete += OnComplete;
    }

    /// <summary>
    /// With count 3, three calls with the same tool give playCount values of 1, 2 and 3. Only the
    /// third completion finishes the tool.
    /// </summary>
    public void PlayCharacterAnimation(string toolName, int count)
    {
        // Each call is one play; a Repeat tool calls again for each further play.
        playCount = toolName == playingTool ? playCount + 1 : 1;
        playingTool = toolName;
        targetCount = count;
        IsFinishAnimation = false;
        skeletonAnimation.AnimationState.SetAnimation(0, toolName, false);
    }

    private void OnSpineEvent(TrackEntry trackEntry, Spine.Event e)
    {
        XJEventManager.Instance.PostNotification(e.Data.name, this, EventArgs.Empty);
    }

    private void OnComplete(TrackEntry trackEntry)
    {
        // The idle loop set below also raises Complete on each loop. This guard lets only the
        // first completion after a tool play through.
        if (IsFinishAnimation)
        {
            return;
        }
        IsFinishAnimation = true;
        skeletonAnimation.AnimationState.SetAnimation(0, "idle", true);
        if (playCount < targetCount)
        {
            return;
        }
        string toolName = playingTool;
        // Clearing the tool makes the next play of the same tool count again from 1.
        playingTool = null;
        XJEventManager.Instance.PostNotification("PropertyExit", this, new PropertyName(toolName));
        XJEventManager.Instance.PostNotification("PropertyAnimationOver", this, new PropertyName(toolName));
        GameData data = GameData.Instance;
        // The tool that ends the stage is the last id in the stage's property list, compared by
        // property name.
        string[] properties = data.stageDataDictionary[data.dataUnion.currentEnterProcess.ToString()].properties;
        if (data.propertyDataDictionary[properties[properties.Length - 1]].name == toolName)
        {
            XJEventManager.Instance.PostNotification("ExitGame", this, EventArgs.Empty);
        }
    }
}
