// Tests of the world classes (src/World): actors stepping from cell to cell on the game clock, their actions
// queue and dead pose, effect frames and completion, and the display layer's lookups and player limit.
using System;
using System.Linq;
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

// The world's jobs (player/world.steps with stubs/GameServer/world.json), one run shared by their facts; its output
// without the lines that come at any time (the once-a-second Ping, sounds, the loader's and the web side's).
public class WorldRun
{
    public readonly string Output = string.Join("\n", PlayerRun.Run(new[] { "stubs/GameServer/world.json" },
        new[] { PlayerRun.Repo("player/world.steps") }).Split('\n').Where(line => !line.StartsWith("request Ping ")
        && !line.StartsWith("Sound: ") && !line.StartsWith("Loader: ") && !line.StartsWith("http ") && !line.StartsWith("404 ")
        && !line.StartsWith("URL = ")));
}

[Collection("EngineLoop")]
public class WorldJobTests : IClassFixture<WorldRun>
{
    private const string Hero = "== Game/Hero(Clone) at ";
    private const string Dialog = "== UI Root/_dialogController at (0.0, 0.0, 0.0)\n";
    private const string Tasks = "== UI Root/_LoginController/mTaskLabels at (0.0, 0.0, 0.0)\n";
    private const string MainTask = "   [ffd800]主线[-] 去找[url=event:goto_0_xhc0_52_66_新手指导员][00ff00]新手指导员[-][/url]\n";
    private const string LetterTask = "   [ffd800]支线[-] 把信交给[url=event:goto_0_bianjingxd_20_22_守卫][00ff00]边境小镇守卫[-][/url]\n";
    private readonly string world;

    public WorldJobTests(WorldRun run)
    {
        EngineLoop.Reset();
        world = run.Output;
    }

    // The part of the output from the job's comment line of world.steps on ("# n.").
    private string Job(int n)
    {
        int start = world.IndexOf("> press UI Root/Windows/characterpanel(Clone)/RightButton");
        string[] marks = { "", "Joystick 60 1", "> tap 424 396", "== Game at", "> tap 784 204", "== UI Root/littleMap at",
            "> tap 496 252", "Joystick 60 1", "mTaskLabels/startLabel", "> press UI Root/Rotary/mHookButton", "revivalpanel(Clone) at",
            "== Main Camera/mMapItem at", "> tap 650 8" };
        for (int i = 1; i <= n; i++)
        {
            start = world.IndexOf(marks[i], start + 1);
            Assert.True(start >= 0, "job " + i + " not found");
        }
        int end = n + 1 < marks.Length ? world.IndexOf(marks[n + 1], start + 1) : world.Length;
        return world.Substring(start, (end < 0 ? world.Length : end) - start);
    }

    // Both texts are in the job's output, the first before the second (the server's "request" lines come on its own
    // thread: they are only ordered against the player's lines that a wait separates).
    private static void Before(string job, string first, string second)
    {
        Assert.Contains(first, job);
        Assert.Contains(second, job.Substring(job.IndexOf(first) + first.Length));
    }

    [Fact]
    public void World_RunsEveryJobWithoutException()
    {
        Assert.DoesNotContain("Exception", world);
        Assert.DoesNotContain("\n! ", world);
    }

    [Fact]
    public void Joystick_WalksTheHeroACellAtATime()
    {
        string job = Job(1);
        Before(job, "request SlowWalk [2,61,60]", Hero + "(2928.0, -1920.0, -19.2)");
        Before(job, Hero + "(2928.0, -1920.0, -19.2)", "request SlowWalk [2,62,60]");
        Before(job, "request SlowWalk [2,62,60]", Hero + "(2976.0, -1920.0, -19.2)");
    }

    [Fact]
    public void TapOnTheMap_WalksAPathToTheCell_AndBesideABlockedOne()
    {
        string job = Job(2);
        Before(job, "request SlowWalk [7,61,59]\nrequest SlowWalk [7,60,58]\nrequest SlowWalk [6,59,58]\n", Hero + "(2832.0, -1856.0, -18.6)");
        // (58, 56) is the well's: the hero stops at (57, 57), the first free cell around it
        Before(job, "request SlowWalk [7,58,57]\nrequest SlowWalk [6,57,57]\n", Hero + "(2736.0, -1824.0, -18.2)");
        Assert.DoesNotContain(",58,56]", job);
    }

    [Fact]
    public void MapPeople_MeetShowTheirNamesWalkAndLeave()
    {
        string job = Job(3);
        Before(job, "== Game at (0.0, 0.0, 0.0)\n   Alice\n   稻草人 Lv5\n   村长\n   新手指导员\n   金创药(小)\n   Bob\n",
            "== Game/Player(Clone) at (2880.0, -1760.0, -17.6)\n   Bob\n");
        Before(job, "request SlowWalk [4,57,58]", "== Game/Player(Clone) at (2928.0, -1760.0, -17.6)\n   Bob\n");
        Before(job, "request SlowWalk [4,57,59]", "== Game at (0.0, 0.0, 0.0)\n   Alice\n   稻草人 Lv5\n   村长\n   新手指导员\n   金创药(小)\n");
        Assert.DoesNotContain("Bob", job.Substring(job.IndexOf("request SlowWalk [4,57,59]")));
    }

    [Fact]
    public void PickUp_TheTappedPotionLeavesTheGroundForTheBag()
    {
        string job = Job(4);
        Before(job, "request SlowWalk [3,59,61]", "== Game at (0.0, 0.0, 0.0)\n   Alice\n   稻草人 Lv5\n   村长\n   新手指导员\n> press");
        Assert.Contains("== UI Root/itemTipPanel at (0.0, 0.0, 0.0)\n   [ffffff]金创药(小)[-]\n   数量：1\n", job);
    }

    [Fact]
    public void LittleMap_ShowsTheMapsName_TheHeroAndTheNpcs_AndFolds()
    {
        string job = Job(5);
        Assert.Contains("== UI Root/littleMap at (0.0, 0.0, 0.0)\n   新手村\n== Main Camera/littleMapCamera/red at (-2880.0, 1904.0, 100.0)\n", job);
        // the NPCs' dots at their pixels: the guide at (52, 66), the head at (56, 62)
        Assert.Contains("realShowParent/GreenInstance at (2496.0, -2112.0, 387.0)\n", job);
        Assert.Contains("realShowParent/GreenInstance[2] at (2688.0, -1984.0, 387.0)\n", job);
        // folded, the hero's step left leaves his dot; unfolded, it follows him
        Before(job, "request SlowWalk [6,58,61]", "== Main Camera/littleMapCamera/red at (-2880.0, 1904.0, 100.0)\n> down UI Root/littleMap/PickUpButton\n> up UI Root/littleMap/PickUpButton\n== Main Camera/littleMapCamera/red at (-2832.0, 1904.0, 100.0)\n");
    }

    [Fact]
    public void NpcTalk_TheTappedNpcTalksOnArrival_NotThePlayerBesideHim_AndTheDialogShowsHisWordsAndTask()
    {
        string job = Job(6);
        Assert.Contains("request SlowWalk [5,57,62]\nrequest NpcTalk [100,\"100\"]\n", job);
        Assert.Contains(Dialog + "   村长\n   村长 :\n   领取任务\n   年轻人，村外的稻草人又在作怪了。\n   1\n   金创药(小)\n", job);
        // the plain ground beside him tapped after: a walk there that talks to no one
        Assert.Contains("request SlowWalk [2,58,62]\n", job);
        Assert.Equal(1, job.Split("request NpcTalk [100,\"100\"]").Length - 1);
    }

    [Fact]
    public void TakeTask_RefusedFromAfar_TakenBesideTheNpc_AndHandedIn()
    {
        string job = Job(7);
        Before(job, "request SlowWalk [2,62,62]", "mTaskPanel/mButtonStateImg\nAlert: 距离太远了！\n");
        Before(job, "request NpcTalk [100,\"event:task_acpt_2\"]", Tasks + MainTask + LetterTask);
        string handedIn = Job(11).Substring(Job(11).IndexOf("request NpcTalk [201,\"event:task_done_2\"]"));
        Assert.Contains(Tasks + MainTask, handedIn);
        Assert.DoesNotContain(LetterTask, handedIn);
    }

    [Fact]
    public void TaskTrace_WalksToTheTaskNpcAndTalks_AndThePanelListsTheTasks()
    {
        string job = Job(8);
        Before(job, "request SlowWalk [5,53,66]\nrequest NpcTalk [101,\"100\"]", Dialog + "   新手指导员\n   新手指导员 :\n   欢迎来到新手村，点左边的任务就能自动前往。\n> press");
        Assert.Contains("== UI Root/Windows/TaskPanel(Clone) at (0.0, 0.0, 0.0)\n   主线任务\n   主线任务\n   村长的信\n" + MainTask, job);
    }

    [Fact]
    public void Hook_GoesToTheMonsterShowingItsHpAndStrikes()
    {
        string job = Job(9);
        Assert.Contains("== Game/Monster(Clone) at (2736.0, -2240.0, -22.4)\n   50/50\n   稻草人 Lv5\n", job);
        Assert.Contains("request UseSkill [100,57,70,21,0]\n", job);
        Assert.Equal(2, job.Split("> press UI Root/Rotary/mHookButton").Length - 1);
    }

    [Fact]
    public void Death_ShowsTheRevivalPanelAndEmptiesTheLeftTop_ReliveMovesTheHeroAndFillsIt()
    {
        string job = Job(10);
        Assert.StartsWith("revivalpanel(Clone) at (0.0, 0.0, 0.0)\n== UI Root/LeftTop at (0.0, 0.0, 0.0)\n   [0转] Lv.30\n   100%\n   0%\n", job);
        Assert.Contains(Hero + "(2592.0, -1920.0, -19.2)\n   Alice\n== UI Root/LeftTop at (0.0, 0.0, 0.0)\n   [0转] Lv.30\n   100%\n   100%\n", job);
    }

    [Fact]
    public void ChangeMap_ThroughTheWayOut_ToTheNewMapsTaskNpc()
    {
        string job = Job(11);
        Assert.StartsWith("== Main Camera/mMapItem at (0.0, 0.0, 0.0)\n   bianjingxd入口\n> press", job);
        Assert.Contains("request SlowWalk [6,51,58]\nrequest SlowWalk [0,20,25]\n", job);
        Before(job, "request NpcTalk [201,\"100\"]", Dialog + "   守卫\n");
        Assert.Contains("== UI Root/littleMap at (0.0, 0.0, 0.0)\n   边境小镇\n== Game at (0.0, 0.0, 0.0)\n   Alice\n   守卫\n== Main Camera/mMapItem at (0.0, 0.0, 0.0)\n   xhc0入口\n> press", job);
    }

    [Fact]
    public void ChangeMap_ByATapAfterATaskWalk_StaysWhereItCameIn()
    {
        string job = Job(12);
        Assert.Contains("request SlowWalk [4,20,29]\n", job);
        Assert.DoesNotContain("request SlowWalk [6,51,58]", job);
        Assert.Contains("== UI Root/littleMap at (0.0, 0.0, 0.0)\n   新手村\n" + Hero + "(2496.0, -1856.0, -18.6)", job);
    }
}
