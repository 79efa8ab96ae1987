// Tests of the world classes (src/World): actors stepping from cell to cell on the game clock, their actions
// queue and dead pose, effect frames and completion, and the display layer's lookups and player limit.
using System;
using InterSource;
using UnityEngine;
using Xunit;

[Collection("EngineLoop")]
public class WorldTests : IDisposable
{
    const int Gap = 24;     // ms a display tick (DisplayPixesObject.mNewUpdateGap)

    public WorldTests()
    {
        EngineLoop.Reset();
        Global.mInterClient = new InterMsg.InterClient();
        DisplayMap.mLayerMid = new DisplayLayer();
        DisplayMap.mTarget = null;
        DisplayMap.mBlockData = null;
        DisplayMap.mAnimLoader = null;
        DisplayMap.mShowPlayerNum = -1;
        DisplayMap.PlayerHide = false;
        XmlDataParse.JoystickDown = false;
    }

    public void Dispose()
    {
        EngineLoop.Reset();
        Global.mInterClient = null;
        DisplayMap.mLayerMid = null;
        DisplayMap.mTarget = null;
        DisplayMap.mBlockData = null;
        DisplayMap.mShowPlayerNum = -1;
        DisplayMap.PlayerHide = false;
    }

    // An actor as GameMsgReceive.AddActor makes it: id, type, cell, then into the middle layer.
    static T Actor<T>(uint id, int type, int x, int y) where T : DisplayObjectPlayer
    {
        T actor = new GameObject("Actor" + id).AddComponent<T>();
        actor.mParam = id;
        actor.mObjectType = type;
        actor.set_position(x, y);
        DisplayMap.mLayerMid.add_object(actor);
        return actor;
    }

    [Fact]
    public void Actor_WalksCellToCellOnGameClock_QueuedStepsFollow()
    {
        DisplayObjectPlayer monster = Actor<DisplayObjectPlayer>(7, 502, 5, 5);
        monster.ObjUpdate(1000);
        monster.walk(ToolsDirHelper.DIR_RIGHT, 6, 5);
        monster.walk(ToolsDirHelper.DIR_DOWN_RIGHT, 7, 6);
        monster.walk(ToolsDirHelper.DIR_RIGHT, 8, 6);
        Assert.Equal(Action.walk, monster.mState);

        Assert.True(monster.ObjUpdate(1000 + 12 * Gap));
        Assert.Equal(new int[] { 5 * 48 + 24, 5 * 32 }, new int[] { monster.mPixelPositionX, monster.mPixelPositionY });
        Assert.Equal(ToolsDirHelper.DIR_RIGHT, monster.mPlayer.Direction);

        monster.ObjUpdate(1000 + 24 * Gap);     // first step done, the queued ones follow in turn
        Assert.Equal(new int[] { 6 * 48, 5 * 32 }, new int[] { monster.mPixelPositionX, monster.mPixelPositionY });
        Assert.Equal(ToolsDirHelper.DIR_DOWN_RIGHT, monster.mPlayer.Direction);

        monster.ObjUpdate(1000 + 48 * Gap);
        Assert.Equal(new int[] { 7 * 48, 6 * 32 }, new int[] { monster.mPixelPositionX, monster.mPixelPositionY });
        monster.ObjUpdate(1000 + 72 * Gap);
        Assert.False(monster.ObjUpdate(1000 + 72 * Gap));   // no time passed: nothing to redraw
        Assert.Equal(new int[] { 8, 6, 8 * 48, 6 * 32 }, new int[] { monster.mLogicPositionX, monster.mLogicPositionY, monster.mPixelPositionX, monster.mPixelPositionY });
        Assert.Equal(IDCode.PLAYER_STATUS_FREE, monster.mState);
        Assert.Equal(Action.noAction, monster.mPlayer.Action);
        monster.render();
        Assert.Equal(new Vector3(8 * 48, -6 * 32, -(6 * 32) / 100f), monster.transform.localPosition);
    }

    [Fact]
    public void Actor_Dead_SnapsToCellDropsQueueAndKeepsPose()
    {
        DisplayObjectPlayer player = Actor<DisplayObjectPlayer>(8, 501, 5, 5);
        player.ObjUpdate(1000);
        player.walk(ToolsDirHelper.DIR_RIGHT, 6, 5);
        player.walk(ToolsDirHelper.DIR_RIGHT, 7, 5);
        player.ObjUpdate(1000 + 5 * Gap);

        player.dead();
        player.walk(ToolsDirHelper.DIR_RIGHT, 8, 5);
        player.attack(new Eff { skill_type = 100, ownerID = 8, paramX = 6, paramY = 6 });
        player.ObjUpdate(1000 + 100 * Gap);

        Assert.Equal(new int[] { 6, 6 * 48 }, new int[] { player.mLogicPositionX, player.mPixelPositionX });
        Assert.Equal(IDCode.PLAYER_STATUS_EXCEPTED, player.mState);
        Assert.Equal(Action.die, player.mPlayer.Action);
        Assert.Equal(ToolsDirHelper.DIR_RIGHT, player.mPlayer.Direction);

        player.mState = IDCode.PLAYER_STATUS_FREE;      // relived as GameMsgReceive.Relive does it
        player.mPlayer.Action = Action.noAction;
        player.set_position(6, 5);
        player.ObjUpdate(1000 + 200 * Gap);
        Assert.Equal(new int[] { 6, 6 * 48 }, new int[] { player.mLogicPositionX, player.mPixelPositionX });   // nothing left to replay
    }

    [Fact]
    public void Actor_Attack_TurnsToTargetCellAndPlaysItsEffect()
    {
        DisplayObjectPlayer player = Actor<DisplayObjectPlayer>(9, 501, 5, 5);
        player.attack(new Eff { skill_type = 100, ownerID = 9, paramX = 4, paramY = 6 });
        Assert.Equal(Action.attack, player.mState);
        Assert.Equal(ToolsDirHelper.DIR_DOWN_LEFT, player.mPlayer.Direction);
        Transform clone = player.mEffect.transform.parent.Find("mEffect(Clone)");
        Assert.True(clone.gameObject.activeSelf);

        player.TheUpdate();     // no animation loaded: the effect is over at once and its sprite hidden
        Assert.False(clone.gameObject.activeSelf);
        for (int i = 1; i < 24; i++) player.TheUpdate();
        Assert.Equal(IDCode.PLAYER_STATUS_FREE, player.mState);

        player.attack(new Eff { skill_type = 513, ownerID = 9, paramX = 5, paramY = 5 });   // a spell on its own cell
        Assert.Equal(Action.magic, player.mState);
        Assert.Equal(ToolsDirHelper.DIR_DOWN_LEFT, player.mPlayer.Direction);
    }

    [Fact]
    public void EffectMC_StepsFramesLoopsCompletesOnceAndLeavesItsActor()
    {
        DisplayObjectPlayer owner = Actor<DisplayObjectPlayer>(10, 502, 3, 3);
        DisplayEffectMCOwner effect = new DisplayEffectMCOwner();
        effect.Display_EffectMCOwner(new Eff { skill_type = 100, ownerID = 10 }, 1);
        effect.mAnim = new DisplayAnim { mFrameCount = 3 };
        effect.EffectObj = owner.CloneEffect();
        effect.mLoop = 1;
        int completed = 0;
        effect.COMPLETE = () => completed++;
        effect.TheInit();
        owner.TheUpdate();
        Assert.Equal(0, effect.mCurrentFrame);      // not started yet
        effect.start();

        for (int i = 0; i < 5; i++) owner.TheUpdate();     // 1 2 | loop | 0 1 2
        Assert.Equal(new int[] { 0, 2 }, new int[] { completed, effect.mCurrentFrame });
        owner.TheUpdate();
        Assert.Equal(1, completed);
        Assert.True(effect.mComplete);
        Assert.False(effect.EffectObj.gameObject.activeSelf);

        effect.start();     // no longer the actor's: its updates don't step it
        for (int i = 0; i < 5; i++) owner.TheUpdate();
        Assert.Equal(new int[] { 1, 0 }, new int[] { completed, effect.mCurrentFrame });

        DisplayEffectMCOwner shield = new DisplayEffectMCOwner();
        shield.Display_EffectMCOwner(new Eff { skill_type = 412, ownerID = 10 }, 1);
        shield.mAnim = new DisplayAnim { mFrameCount = 2 };
        shield.mLoopLock = true;
        shield.COMPLETE = () => completed++;
        shield.TheInit();
        shield.start();
        for (int i = 0; i < 9; i++) owner.TheUpdate();
        Assert.Equal(new int[] { 1, 1 }, new int[] { completed, shield.mCurrentFrame });
    }

    [Fact]
    public void Layer_FindsByIdAndCell_LimitsAndHidesOtherPlayers()
    {
        DisplayMap.mShowPlayerNum = 1;
        DisplayLayer layer = DisplayMap.mLayerMid;
        DisplayObjectPlayer hero = new GameObject("Hero").AddComponent<DisplayObjectPlayer>();
        hero.mIsMain = true;
        hero.mObjectType = 999;
        hero.set_position(4, 4);
        layer.add_object(hero);
        DisplayObjectPlayer monster = Actor<DisplayObjectPlayer>(20, 502, 4, 4);
        DisplayObjectPlayer first = Actor<DisplayObjectPlayer>(31, 501, 1, 1);
        DisplayObjectPlayer second = Actor<DisplayObjectPlayer>(32, 501, 2, 2);

        Assert.Same(monster, layer.find_object_position(4, 4));
        Assert.Same(second, layer.find_object(32));
        Assert.Null(layer.find_object(99));
        layer.remove_object(monster);
        Assert.Same(hero, layer.find_object_position(4, 4));

        Assert.False(first.HideObj);
        Assert.True(second.HideObj);
        Assert.False(second.mTextName.gameObject.activeSelf);
        layer.remove_object(first);
        Assert.False(second.HideObj);
        Assert.True(second.mTextName.gameObject.activeSelf);

        layer.Hide_PlayerObj(true);
        Assert.True(second.HideObj);
        Assert.False(hero.HideObj);
    }

    [Fact]
    public void Hero_RunsUpToBlockAtWarriorSpeedOneTickPerUpdate()
    {
        DisplayMap.mBlockData = new bool[DisplayMap.mLogicWidth, DisplayMap.mLogicHeight];
        DisplayMap.mBlockData[8, 5] = true;
        DisplayGameObjectMain hero = new GameObject("Hero").AddComponent<DisplayGameObjectMain>();
        hero.mIsMain = true;
        hero.mObjectType = 999;
        hero.set_position(5, 5);
        DisplayMap.mTarget = hero;
        DisplayMap.mLayerMid.add_object(hero);
        hero.SpeedUp = true;
        hero.SpeedUpParam = 2f;
        hero.ObjUpdate(1000);

        hero.run(ToolsDirHelper.DIR_RIGHT);      // three cells, but the third is blocked
        Assert.Equal(7, hero.mLogicPositionX);
        Assert.True(hero.ObjUpdate(1000 + 50 * Gap));     // the hero steps one tick a call, however late
        Assert.Equal(5 * 48 + 8, hero.mPixelPositionX);
        for (int i = 1; i < 12; i++) hero.ObjUpdate(1000 + 50 * Gap);
        Assert.Equal(7 * 48, hero.mPixelPositionX);
        Assert.Equal(IDCode.PLAYER_STATUS_FREE, hero.mState);

        hero.walk(ToolsDirHelper.DIR_RIGHT);     // into the block: a step on the spot
        Assert.Equal(Action.walk, hero.mState);
        Assert.Equal(7, hero.mLogicPositionX);
    }
}
