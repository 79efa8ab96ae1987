// Tests of the outside-code stand-ins: LitJson reading the game's documents, iTween on the game clock, tk2d lookups.
using System;
using System.Collections;
using LitJson;
using UnityEngine;
using Xunit;

[Collection("EngineLoop")]
public class OutsideTests : IDisposable
{
    public class Receiver : MonoBehaviour
    {
        public int calls;
        public object param;

        void Done(object p) { calls++; param = p; }
    }

    public OutsideTests() { EngineLoop.Reset(); }

    public void Dispose() { EngineLoop.Reset(); }

    [Fact]
    public void LitJson_ReadsAchieveAndGiftDocuments()
    {
        JsonData json = JsonMapper.ToObject(@"{""tiplabel"":""tip"",""date"":[{""key"":""3"",""content"":[{""id"":""7"",""item"":""1_2""}]}]}");
        IDictionary members = json;
        Assert.True(json.IsObject && members.Contains("date") && !members.Contains("levellabel"));
        Assert.Equal("tip", (string)json["tiplabel"]);
        JsonData dates = json["date"];
        Assert.True(dates.IsArray);
        Assert.Equal(1, dates.Count);
        Assert.Equal("1_2", (string)dates[0]["content"][0]["item"]);

        JsonData gift = JsonMapper.ToObject(@"{""code"":1,""msg"":""ok"",""value_dic"":{""5"":10}}");
        Assert.Equal(1, (int)gift["code"]);
        Assert.Equal("1", gift["code"].ToString());
        foreach (DictionaryEntry e in (IDictionary)gift["value_dic"])
        {
            Assert.Equal("5:10", e.Key + ":" + e.Value);
        }
        Assert.Throws<InvalidCastException>(() => (int)gift["msg"]);
    }

    [Fact]
    public void iTween_MoveTo_ReachesTargetOnClockThenCallsOnComplete()
    {
        GameObject mover = new GameObject("mover");
        Receiver receiver = new GameObject("receiver").AddComponent<Receiver>();
        iTween.MoveTo(mover, iTween.Hash("position", new Vector3(10, 0, 0), "time", 0.5f, "delay", 0.1f, "islocal", true,
            "EaseType", iTween.EaseType.linear, "oncomplete", "Done", "oncompleteTarget", receiver.gameObject, "oncompleteparams", 7));

        EngineLoop.RunFrame(0.1f);
        EngineLoop.RunFrame(0.2f);
        Assert.Equal(4f, mover.transform.localPosition.x, 3);
        Assert.Equal(0, receiver.calls);
        for (int i = 0; i < 5; i++) EngineLoop.RunFrame(0.1f);

        Assert.Equal(new Vector3(10, 0, 0), mover.transform.localPosition);
        Assert.Equal(1, receiver.calls);
        Assert.Equal(7, receiver.param);
        Assert.True(mover.GetComponent("iTween") == null);
    }

    [Fact]
    public void iTween_Stop_EndsTweensWithoutCallback()
    {
        GameObject mover = new GameObject("mover");
        Receiver receiver = mover.AddComponent<Receiver>();
        iTween.ScaleTo(mover, iTween.Hash("scale", new Vector3(3, 3, 3), "time", 0.2f, "oncomplete", "Done"));
        EngineLoop.RunFrame(0.1f);
        iTween.Stop(mover);
        for (int i = 0; i < 5; i++) EngineLoop.RunFrame(0.1f);

        Assert.Equal(2f, mover.transform.localScale.x, 3);
        Assert.Equal(0, receiver.calls);
    }

    [Fact]
    public void tk2d_SetSprite_LooksUpNameInCollection()
    {
        tk2dSpriteCollectionData atlas = new GameObject("atlas").AddComponent<tk2dSpriteCollectionData>();
        atlas.spriteNames.AddRange(new string[] { "default", "1", "2" });
        tk2dSprite sprite = new GameObject("sprite").AddComponent<tk2dSprite>();

        Assert.True(sprite.SetSprite(atlas, "2"));
        Assert.Same(atlas, sprite.Collection);
        Assert.Equal(2, sprite.spriteId);
        Assert.False(sprite.SetSprite("9"));
        Assert.True(atlas.IsValidSpriteName("1") && !atlas.IsValidSpriteId(3));
        Assert.Equal(2, sprite.spriteId);
    }
}
