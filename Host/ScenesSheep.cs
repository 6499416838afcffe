// The sheep on the survival track and the hero riding one: the sheep, the rider and the dead sheep left when the ride ends.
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
		// The hero on the sheep: the rider's body model on its visual, and the camera that follows it.
		RunPrefab("_solrizo/PlayerSheepRider", () =>
		{
			GameObject go = RunTagged(Obj("PlayerSheepRider", null, new Rigidbody(), new CapsuleCollider { height = 2.34f, radius = 0.5f, center = new Vector3(-0.04f, 0.09f, 0f) }, RunPooled(new PlayerSheepRiderEx(), 1), new Cmp_PlayerSheepRiderExControl(), new PlayerSheepRiderCollision(), new PlayerSheepRiderSounds(), new Cmp_RunMetersCounter()), "PlayerSheepRider");
			GameObject visual = Obj("visual", go.transform);
			ModelSheme body = new ModelSheme { clips = new[] { new AnimationClip { name = "Run1", length = 1f }, new AnimationClip { name = "Run2", length = 1f }, new AnimationClip { name = "Jump1", length = 1f }, new AnimationClip { name = "Jump2", length = 1f } } };
			Obj("body", visual.transform, body);
			StandIn.Add(visual, new Cmp_PlayerSheepRiderExVisual());
			Obj("camera", go.transform, Fields(new Cmp_CameraSticker(), "offset", CameraControllerNew.OFFSET_FROM_SOLRIZO, "interpolation", new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f))));
			return go;
		});
		// The sheep killed under the hero or left behind when the ride ends.
		RunPrefab("_other/SheepCorpse", () => Obj("SheepCorpse", null, new Rigidbody(), new BoxCollider { size = new Vector3(1f, 1f, 1f) }, RunPooled(new SheepCorpse(), 2), new SheepCorpseCollision()));
	}
}
