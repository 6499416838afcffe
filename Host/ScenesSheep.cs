// The sheep on the survival track and the hero riding one: the sheep, the rider and the dead sheep left when the ride ends; the
// sheep a rider brings into the Hermes battle; the night's sheepocabra.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	static exSpriteAnimClip SheepClip(string name, WrapMode wrap)
	{
		exSpriteAnimClip clip = ScriptableObject.CreateInstance<exSpriteAnimClip>();
		clip.name = name;
		clip.wrapMode = wrap;
		clip.frameInfos.Add(new exSpriteAnimClip.FrameInfo { length = 0.5f });
		return clip;
	}

	static SheepocabraOnHead s_SheepocabraOnHead;

	static void SheepPrefabs()
	{
		// The sheep running along the track: it jumps what its rays see ahead and is ridden when the hero lands on it.
		RunPrefab("_obstacles/Sheep", () =>
		{
			GameObject go = RunTagged(Obj("Sheep", null, new Rigidbody(), new CapsuleCollider { height = 1.2f, radius = 0.5f }, RunPooled(new Sheep(), 2), new Cmp_FakeRun(), new Cmp_SheepMoveLogic(), new SheepCollision(), new Cmp_SheepSounds()), "Sheep");
			exSpriteAnimation anim = new exSpriteAnimation();
			anim.animations.Add(SheepClip("anim_sheep_walk", WrapMode.Loop));
			anim.animations.Add(SheepClip("anim_sheep_jump_0", WrapMode.Once));
			anim.animations.Add(SheepClip("anim_sheep_jump_1", WrapMode.Once));
			anim.animations.Add(SheepClip("anim_sheep_jump_2", WrapMode.Once));
			Obj("visual", go.transform, anim, new Cmp_SheepVisual());
			return go;
		});
		// The hero on the sheep (and on the happy sheep): the rider's body model on its visual, and the camera that follows it.
		foreach (bool happy in new[] { false, true })
			RunPrefab(happy ? "_solrizo/PlayerHappyRider" : "_solrizo/PlayerSheepRider", () =>
			{
				PlayerSheepRider rider = RunPooled(happy ? new PlayerHappySheepRider() : (PlayerSheepRider)new PlayerSheepRiderEx(), 1);
				GameObject go = RunTagged(Obj(happy ? "PlayerHappyRider" : "PlayerSheepRider", null, new Rigidbody(), new CapsuleCollider { height = 2.34f, radius = 0.5f, center = new Vector3(-0.04f, 0.09f, 0f) }, rider, happy ? new Cmp_PlayerHappySheepRiderControl() : (Component)new Cmp_PlayerSheepRiderExControl(), new PlayerSheepRiderCollision(), new PlayerSheepRiderSounds(), new Cmp_RunMetersCounter()), "PlayerSheepRider");
				GameObject visual = Obj("visual", go.transform);
				ModelSheme body = new ModelSheme { clips = new[] { new AnimationClip { name = "Run1", length = 1f }, new AnimationClip { name = "Run2", length = 1f }, new AnimationClip { name = "Jump1", length = 1f }, new AnimationClip { name = "Jump2", length = 1f } } };
				Obj("body", visual.transform, body);
				StandIn.Add(visual, happy ? new Cmp_PlayerHappySheepRiderVisual() : (Component)new Cmp_PlayerSheepRiderExVisual());
				Obj("camera", go.transform, Fields(new Cmp_CameraSticker(), "offset", CameraControllerNew.OFFSET_FROM_SOLRIZO, "followSpeed", 2f, "interpolation", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f))));
				return go;
			});
		// The happy sheep (on the track from 800 m, and the happy sheep helmet's): it bounces along the ground, low enough (the
		// host's choice) that a hero running by meets it, and is ridden when the hero runs into it.
		RunPrefab("_obstacles/SheepHappy", () =>
		{
			GameObject go = RunTagged(Obj("SheepHappy", null, new Rigidbody(), new CapsuleCollider { height = 1.2f, radius = 0.5f }, Fields(RunPooled(new SheepHappy(), 1), "jumpSpeed", 5f)), "SheepHappy");
			Obj("visual", go.transform, new ModelSheme(), new SheepHappyVisual());
			return go;
		});
		// The sheep killed under the hero or left behind when the ride ends.
		RunPrefab("_other/SheepCorpse", () => Obj("SheepCorpse", null, new Rigidbody(), new BoxCollider { size = new Vector3(1f, 1f, 1f) }, RunPooled(new SheepCorpse(), 2), new SheepCorpseCollision()));
		// The sheep a rider brings into the Hermes battle: it falls, spinning through its free-fall sprites, and lands as a sheep on the
		// track; a rider who jumps on it in the air bursts it into a falling bag.
		RunPrefab("_other/SheepBag", () =>
		{
			GameObject go = RunTagged(Obj("SheepBag", null, new Rigidbody(), new SphereCollider { radius = 0.5f }, RunPooled(new SheepBag(), 1), new SheepBagMoveLogic(), new SheepBagCollision()), "SheepBag");
			exAtlas atlas = new exAtlas { elements = Enumerable.Range(1, 7).Select(i => new exAtlas.Element { name = "sheep_freefall_" + i }).ToArray() };
			Obj("visual", go.transform, Fields(new exSprite(), "atlas_", atlas), new Cmp_SheepBagVisual());
			return go;
		});
		RunPrefab("_other/SheepBagBang", () =>
		{
			GameObject go = Obj("SheepBagBang", null, new Rigidbody(), new BoxCollider(), RunPooled(new SheepBagBang(), 1), new SheepBagBangCollision());
			exSpriteAnimation anim = new exSpriteAnimation();
			anim.animations.Add(SheepClip("anim_sheep_bang_bag", WrapMode.Once));
			Obj("visual", go.transform, anim, new Cmp_SheepBagBangVisual());
			return go;
		});
		// The sheepocabra on the hero's head: its model with the node it sits on, its two sound sources, the burst it dies in and the
		// coins it then pays.
		s_SheepocabraOnHead = StandIn.Asset(() =>
		{
			ModelSheme model = new ModelSheme();
			GameObject go = Obj("SheepocabraOnHead", null, new BoxCollider(), new AudioSource(), new AudioSource());
			GameObject visual = Obj("visual", go.transform, model);
			model.namedObjects = new[] { Obj("body", visual.transform).transform };
			CoinControl coin = StandIn.Asset(() => Obj("SheepocabraCoin", null, new CoinControl())).GetComponent<CoinControl>();
			StandIn.Add(go, Fields(new SheepocabraOnHead { sheepocabraModel = model, visualTrans = visual.transform }, "pEffect", Obj("burst", go.transform, new ParticleSystem()).GetComponent<ParticleSystem>(), "coinGermesPrefab", coin));
			return go;
		}).GetComponent<SheepocabraOnHead>();
		// The sheepocabra the night sends ahead of the hero: it hops at him, chases him once he is past it, is stomped from above
		// or else sits on his head. Its two sound sources; its collider under it, above the ground at the height it comes in at.
		RunPrefab("_obstacles/Sheepocabra", () =>
		{
			ModelSheme model = new ModelSheme();
			GameObject go = RunTagged(Obj("Sheepocabra", null, new Rigidbody(), new CapsuleCollider { height = 1.6f, radius = 0.5f, center = new Vector3(0f, -0.9f, 0f) }, new AudioSource(), new AudioSource(), RunPooled(new Sheepocabra { sheepocabraModel = model }, 2), new CheepocabraCollision()), "Sheepocabra");
			Obj("visual", go.transform, model);
			return go;
		});
	}
}
