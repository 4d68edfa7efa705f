/*
 * Plays the rock tutorial end to end: seven rocks are built around a TapTutorielManager and an
 * event object that stands in for animation events. The test first shows that taps on rocks 4 and
 * 3 emit no particles, before and after EndTheTutorial. Then it taps the rock at goodIndex through
 * seven picture changes and an eighth tap that ends the mini-game. Last, it checks that the
 * tutorial step is saved and that the next scene loads.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class TapTutorielTests : GameTest
{
    [Fact]
    public void OnlyTheShownRockRespondsSevenPicturesThenTheStepIsSavedAndTheNextSceneLoads()
    {
        MainCamera().transform.position = new Vector3(0, 0, -10);
        var rocks = new GameObject[7];
        Sprite[] pictures = Enumerable.Range(0, 7).Select(i => new Sprite()).ToArray();
        // The rocks array is handed over empty and filled by the loop below; the manager gets the
        // array object itself.
        var m = Make<TapTutorielManager>("Tuto", "rocks", rocks, "tabSprites", pictures, "tablette", Obj("Tablette").AddComponent<SpriteRenderer>());
        m.anEnd = Obj("End").AddComponent<Animator>();
        m.anTablette = Obj("Anim").AddComponent<Animator>();
        m.source = m.gameObject.AddComponent<AudioSource>();
        var particles = Obj("Particles").AddComponent<ParticleSystem>();
        for (int i = 0; i < 7; i++)
        {
            var rock = Make<ObjetTuto>("Rock", "tapTutoriel", m, "particules", particles, "touchedSound", new AudioClip[7]);
            rock.gameObject.AddComponent<BoxCollider>();
            rock.transform.position = new Vector3(i * 2 - 6, 0, 0);
            rocks[i] = rock.gameObject;
        }
        var events = Make<PossessFunctionAnimTutoTap>("Events", "tapTutoriel", m, "myNextScene", "SceneMap");
        void TapRock(int i) => TapOn(rocks[i].transform);

        EngineHost.Frame();
        TapRock(4);
        Assert.Equal(0, particles.EmittedCount);
        m.EndTheTutorial();
        TapRock(3);
        Assert.Equal(0, particles.EmittedCount);

        // Each tap on the current rock adds one changePicture trigger, and the sprite-change event
        // then shows pictures[goodIndex].
        for (int n = 1; n <= 7; n++)
        {
            TapRock(m.goodIndex);
            Assert.Equal(n, m.anTablette.Triggers.Count(t => t == "changePicture"));
            events.changeTabletteSprite();
            Assert.Same(pictures[m.goodIndex], EngineHost.GetField<SpriteRenderer>(m, "tablette").sprite);
        }
        // The eighth correct tap adds no picture change, sets endMiniGame and brings the particle
        // count to 8, one burst per correct tap.
        TapRock(m.goodIndex);
        Assert.Equal(7, m.anTablette.Triggers.Count(t => t == "changePicture"));
        Assert.True(m.anEnd.IsTriggerSet("endMiniGame"));
        Assert.Equal(8, particles.EmittedCount);
        events.changeTabletteSprite();
        Assert.Equal(7, m.numberOfChange);

        // Clearing the static instance makes the next Instance read build a new PlayerSave, so the
        // step value is checked on a fresh object.
        typeof(PlayerSave).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        Assert.Equal(1, PlayerSave.Instance.tutoStepGet());
        events.changeScene();
        EngineHost.Frame();
        Assert.Equal("SceneMap", SceneManager.GetActiveScene().name);
    }
}
