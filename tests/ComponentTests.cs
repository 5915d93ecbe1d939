/*
 * Checks small scene components one at a time. Nine tests call Engine.Reset first, build a bare
 * GameObject carrying the component, drive frames with Engine.Step or Engine.Run, and then read
 * back transforms, texts, material properties or mesh data. Two tests instead boot the host with
 * Play.Start and reach the component through the host's own scenes by clicks. Make is the shared
 * helper for the bare objects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

namespace Tests
{
    /// <summary>The small scene components, run by the engine's loop on objects made here or on the host's own.</summary>
    public class ComponentTests
    {
        /// <summary>
        /// Returns the added component, not the GameObject, so tests that stack a second component
        /// reach the object through its gameObject property.
        /// </summary>
        static T Make<T>(string name = "Obj") where T : Component
        {
            return new GameObject(name).AddComponent<T>();
        }

        [Fact]
        public void RotateComponentTurnsByItsRotationEachFrame()
        {
            Engine.Reset();
            var r = Make<RotateComponent>();
            r.Rotation = new Vector3(0, 10, 0);
            // The expected 30 is three steps of the y Rotation of 10, so each Step applies the
            // full Rotation once.
            Engine.Step(); Engine.Step(); Engine.Step();
            Assert.Equal(30f, r.transform.eulerAngles.y, 2);
        }

        [Fact]
        public void SwingingRocksBetweenItsAngles()
        {
            Engine.Reset();
            var s = Make<Swinging>();
            s.MaxAngle = 10; s.Velocity = 90;
            float min = 0, max = 0;
            for (int i = 0; i < 90; i++)
            {
                Engine.Step();
                float x = s.transform.eulerAngles.x;
                // eulerAngles reports 0 to 360, so a tilt of -5 reads as 355; folding values above
                // 180 back by 360 lets min and max track signed angles.
                x = x > 180 ? x - 360 : x;
                min = Math.Min(min, x); max = Math.Max(max, x);
            }
            // It reaches both ends and overshoots by one frame's step at most.
            Assert.InRange(max, 10f, 13.1f);
            Assert.InRange(min, -13.1f, -10f);
        }

        [Fact]
        public void TexturePannerScrollsTheMainTextureWithTime()
        {
            Engine.Reset();
            var p = Make<MeshRenderer>().gameObject.AddComponent<TexturePanner>();
            p.scrollSpeed = 0.5f;
            Engine.Run(1f);
            // Material keeps its shader values in a private props dictionary, so reflection is the
            // only way here to read the offset the panner wrote under _MainTex_Offset.
            var props = (Dictionary<string, object>)typeof(Material).GetField("props", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(p.rend.material);
            var offset = (Vector2)props["_MainTex_Offset"];
            // After one second at scrollSpeed 0.5 the offset must sit within 0.02 below Time.time
            // times 0.5; the next check makes sure time really advanced past 0.8 s.
            Assert.InRange(offset.x, Time.time * 0.5f - 0.02f, Time.time * 0.5f);
            Assert.True(offset.x > 0.4f);
        }

        [Fact]
        public void UIDimensionsTakesTheLayoutOfTheCameraAspectBand()
        {
            Engine.Reset();
            var cam = Make<Camera>("Main Camera");
            cam.tag = "MainCamera";
            var rt = Make<RectTransform>("Panel").GetComponent<RectTransform>();
            rt.anchoredPosition = new Vector2(10, 20);
            var ui = rt.gameObject.AddComponent<UIDimensions>();
            ui.position_3_4 = new Vector3(100, 0, 0);
            ui.scale_3_4 = new Vector3(2, 0, 0);
            ui.position_6_10 = new Vector3(50, 60, 0);
            // An aspect of 0.75 is the 3:4 case, so position_3_4 and scale_3_4 are the values that
            // apply.
            cam.aspect = 0.75f;
            Engine.Step();
            // A zero x or y keeps the placed value.
            Assert.Equal(new Vector2(100, 20), rt.anchoredPosition);
            // The scale of (2, 0, 0) yields (2, 1, 0): the zero y keeps the default 1, while z is
            // taken as given.
            Assert.Equal(new Vector3(2, 1, 0), rt.localScale);

            var other = Make<RectTransform>("Panel2").GetComponent<RectTransform>();
            other.anchoredPosition = new Vector2(10, 20);
            var ui2 = other.gameObject.AddComponent<UIDimensions>();
            ui2.position_3_4 = new Vector3(100, 0, 0);
            // ui2 sets only a 3:4 position, so at an aspect of 9/16 the panel keeps its placed
            // (10, 20).
            cam.aspect = 9f / 16f;
            Engine.Step();
            Assert.Equal(new Vector2(10, 20), other.anchoredPosition);
        }

        [Fact]
        public void ActivateHidesTheTavernPopupAtTheEndOfItsClosingClip()
        {
            Play.Start();
            // Opens the tavern, then the stats popup with the argument 5, and waits a second for
            // it to show.
            Play.Do("click CanvasLobby GotoTavernScreen", "click TavernCanvas ShowEquipStats 5", "wait 1");
            var popup = Play.Find("TavernCanvas/PopUpScroll");
            Assert.NotNull(popup);
            // The second of waiting lets the closing clip run to its end, where the popup is
            // switched off.
            Play.Do("click TavernCanvas CloseButton", "wait 1");
            Assert.False(popup.activeSelf);
        }

        [Fact]
        public void ComboParticlePlaysThenGoes()
        {
            Engine.Reset();
            var c = Make<ParticleSystem>().gameObject.AddComponent<ComboParticle>();
            // The particle starts on the next frame; 0.3 s later the whole component is destroyed,
            // and Unity's overloaded == then reports c as null although the variable still holds
            // it.
            c.ActivateFinishParticle();
            Engine.Step();
            Assert.True(c.GetComponent<ParticleSystem>().isPlaying);
            Assert.True(c != null);
            Engine.Run(0.3f);
            Assert.True(c == null);
        }

        [Fact]
        public void GameControllerShowsTheKillCounter()
        {
            Engine.Reset();
            // The static instance is cleared before a new controller is made, so the one made here
            // is the one in use.
            GameController.instance = null;
            var gc = Make<GameController>();
            gc._kills = Make<Text>("Kills");
            // _textUI and _kills point at the same Text, so both the frame update and ResetText
            // write the one label checked below.
            gc._textUI = gc._kills;
            gc.enemyKills = 3;
            Engine.Step();
            Assert.Equal("EnemyKills:3", gc._kills.text);
            gc.ResetText();
            Assert.Equal("", gc._kills.text);
        }

        [Fact]
        public void SphereShrinksFromItsTimeAndResets()
        {
            Engine.Reset();
            var s = Make<SphereGameController>();
            s.Circle = Make<RectTransform>("Circle").gameObject.AddComponent<Image>();
            s._sphere = s.Circle.gameObject;
            s.MaxTime = 1; s.speed = 1; s.Active = true;
            // With MaxTime 1 and speed 1, half a second leaves the circle near half its scale; the
            // range 0.45 to 0.56 allows for frame steps.
            Engine.Run(0.5f);
            Assert.InRange(s.Circle.transform.localScale.x, 0.45f, 0.56f);
            // The asserts fix setSpeed's rule: from 1, an amount of -5 leaves speed at 1 and 2
            // raises it to 3; ResetVariables then sets speed to 6, ActTime to 1 and hides the
            // sphere.
            s.setSpeed(-5);
            Assert.Equal(1f, s.speed);
            s.setSpeed(2);
            Assert.Equal(3f, s.speed);
            s.ResetVariables();
            Assert.Equal(6f, s.speed);
            Assert.Equal(1f, s.ActTime);
            Assert.False(s._sphere.activeSelf);
        }

        [Fact]
        public void TestHrefLogsALinkClickOnceWhileEnabled()
        {
            Engine.Reset();
            var log = new StringWriter();
            // Console output goes to a StringWriter so the single logged line can be compared
            // exactly.
            Console.SetOut(log);
            var tp = Make<TextPic>("Text");
            tp.text = "Go to <a href=store>the store</a>";
            tp.gameObject.AddComponent<testHref>();
            // Toggling the object off and on after testHref is added brings it to the enabled
            // state with the link text already set.
            tp.gameObject.SetActive(false);
            tp.gameObject.SetActive(true);
            tp.OnPointerClick(new PointerEventData(EventSystem.current));
            tp.gameObject.SetActive(false);
            // This click comes while the object is disabled and must log nothing, so only one line
            // is expected.
            tp.OnPointerClick(new PointerEventData(EventSystem.current));
            Assert.Equal("Click on the store" + Environment.NewLine, log.ToString());
        }

        [Fact]
        public void TestSkinnedMeshRemapsBonesByName()
        {
            Engine.Reset();
            Transform Bone(string n) { return new GameObject(n).transform; }
            var skin = Make<SkinnedMeshRenderer>("Body");
            skin.bones = new[] { Bone("Hip"), Bone("Spine"), Bone("Arm") };
            var armour = Make<SkinnedMeshRenderer>("Armour");
            // Body bones are Hip, Spine, Arm and the armour's are Arm, Hip; matching by name maps
            // armour index 0 to body 2 and index 1 to body 0.
            armour.bones = new[] { Bone("Arm"), Bone("Hip") };
            armour.sharedMesh = new Mesh();
            armour.sharedMesh.vertices = new[] { Vector3.one };
            armour.sharedMesh.boneWeights = new[] { new BoneWeight { boneIndex0 = 0, boneIndex1 = 1, weight0 = 0.7f, weight1 = 0.3f } };
            var t = skin.gameObject.AddComponent<TestSkinnedMesh>();
            t.NewSkin = armour;
            Engine.Step();
            var w = skin.sharedMesh.boneWeights[0];
            // Slots 0 and 1 give 2 and 0; the unused slots 2 and 3 held index 0, the armour's Arm,
            // so they also become 2.
            Assert.Equal(new[] { 2, 0, 2, 2 }, new[] { w.boneIndex0, w.boneIndex1, w.boneIndex2, w.boneIndex3 });
            Assert.Equal(0.7f, w.weight0);
            Assert.Equal(Vector3.one, skin.sharedMesh.vertices[0]);
        }

        [Fact]
        public void CoinsFlyToTheCounterAndPotionDropsVanish()
        {
            Play.Start();
            Play.Do("click CanvasLobby GoToDojo", "wait 1");
            var counter = CombatGameController.instance._UICController.CDC.CoinPosition.position;
            // The coin starts 100 units right of the counter's target position.
            var coin = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Objects/Coins"), counter + new Vector3(100, 0, 0), Quaternion.identity);
            var potion = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Objects/PotionDrop"));
            Engine.Step();
            var body = coin.GetComponent<Rigidbody>();
            // On the first frame the coin's rigidbody carries an upward force of 300.
            Assert.Equal(300f, body.force.y);
            // Until about 2.9 s the coin stays physical and still 100 away; by 3.4 s it is
            // kinematic, has moved 10 to 20 units toward the counter, and the potion drop is gone.
            Engine.Run(2.9f);
            Assert.False(body.isKinematic);
            Assert.Equal(100f, Vector3.Distance(coin.transform.position, counter), 2);
            Engine.Run(0.5f);
            Assert.True(body.isKinematic);
            Assert.True(potion == null);
            Assert.InRange(Vector3.Distance(coin.transform.position, counter), 80f, 90f);
            // PSCoin is read before the coin is destroyed, since the coin reference turns null
            // afterwards while its particle system keeps playing.
            var ps = coin.GetComponent<CoinsSpawned>().PSCoin;
            Engine.Run(0.4f);
            Assert.True(ps.isPlaying);
            Assert.True(coin == null);
        }
    }
}
