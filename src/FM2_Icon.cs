/*
 * Wraps one icon's transform and optional exSprite so callers can place, parent, rotate, scale,
 * fade and destroy a power-up icon through one set of properties. The transform is cached in
 * Awake, so the transform-based properties need Awake to have run first. Scale and transparency go
 * to the sprite when one is assigned; otherwise scale falls back to the transform and transparency
 * to a fixed opaque value. The bounding rect always reads the sprite.
 */
using UnityEngine;

public class FM2_Icon : MonoBehaviour {
	[SerializeField] exSprite sprite;
	
	Transform self;
	
	[SerializeField] FM2_PowerUpBase powerup;
	
	void Awake() {
		// Cached once; every parent, position and rotation property reads and writes through this
		// reference.
		self = transform;
	}
	
	//--------------------------------------
	public FM2_PowerUpBase PowerUp { get { return powerup; } }
	
	//--------------------------------------
	public Transform Parent {
		get { return self.parent; }
		set { self.parent = value; }
	}
	
	//--------------------------------------
	public Vector3 Position {
		get { return self.position; }
		set { self.position = value; }
	}
	
	//--------------------------------------
	public Vector3 LocalPosition {
		get { return self.localPosition; }
		set { self.localPosition = value; }
	}
	
	//--------------------------------------
	public float Rotation {
		// The rotation is handled as one angle in degrees, converted to and from a quaternion by
		// Quaternion2DHelper.
		get { return Quaternion2DHelper.DegreesFromRotation(self.rotation); }
		set { self.rotation = Quaternion2DHelper.RotationWithDegrees(value); }
	}
	
	//--------------------------------------
	public float LocalRotation {
		get { return Quaternion2DHelper.DegreesFromRotation(self.localRotation); }
		set { self.localRotation = Quaternion2DHelper.RotationWithDegrees(value); }
	}
	
	//--------------------------------------
	public Vector2 Scale {
		get {
			if( sprite != null )
				return sprite.scale;
			else
				return self.localScale;
		}
		
		set {
			if( sprite != null )
				sprite.scale = value;
			else
				self.localScale = new Vector3( value.x, value.y, 1f );
		}
	}
	
	//--------------------------------------
	public float ScaleF {
		get {
			if( sprite != null )
				return sprite.scale.x;
			else
				return self.localScale.x;
		}
		
		set {
			if( sprite != null )
				sprite.scale = new Vector2( value, value );
			else
				self.localScale = new Vector3( value, value, 1f );
		}
	}
	
	//--------------------------------------
	public float Transparency {
		// With no sprite the icon reads as fully opaque, and the setter below does nothing.
		get { return sprite != null ? sprite.color.a : 1f; }
		// Setting transparency also resets the colour to white, so any tint on the sprite is
		// replaced.
		set { if( sprite != null ) sprite.color = new Color(1f, 1f, 1f, value); }
	}
	
	//--------------------------------------
	public Rect BoundingRect {
		// Needs a sprite to be assigned; there is no transform fallback here.
		get { return sprite.boundingRect; }
	}
	
	//--------------------------------------
	public void Kill() {
		Destroy( gameObject );
	}
}
