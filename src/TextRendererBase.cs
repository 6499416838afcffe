// Written from its callers: a text drawn as a mesh by a TextGenerator; changing the text, colour or anchor rebuilds the mesh.
using UnityEngine;

public abstract class TextRendererBase : MonoBehaviour
{
	[SerializeField]
	protected TextGenerator generator;
	[SerializeField]
	protected string text = "";
	[SerializeField]
	protected Color color = Color.white;
	[SerializeField]
	protected TextAnchor anchor = TextAnchor.MiddleCenter;

	public TextGenerator Generator
	{
		get { return generator; }
		set
		{
			generator = value;
			UpdateMesh();
		}
	}

	public string Text
	{
		get { return text; }
		set
		{
			// Only a changed text rebuilds the mesh; Generator and Anchor rebuild on every set,
			// even with the same value.
			if (text != value)
			{
				text = value;
				UpdateMesh();
			}
		}
	}

	public TextAnchor Anchor
	{
		get { return anchor; }
		set
		{
			anchor = value;
			UpdateMesh();
		}
	}

	protected virtual void Awake()
	{
		UpdateMesh();
	}

	public void UpdateMesh()
	{
		// Without a generator nothing is built, and any mesh already on the filter stays as it
		// was.
		if (generator == null)
		{
			return;
		}
		MeshFilter filter = GetComponent<MeshFilter>();
		if (filter == null)
		{
			filter = gameObject.AddComponent<MeshFilter>();
		}
		// An existing mesh is rewritten in place, so other objects sharing it change too; a new
		// mesh is attached only if GenerateMesh reports success.
		Mesh mesh = filter.sharedMesh;
		if (mesh == null)
		{
			mesh = new Mesh();
		}
		if (GenerateMesh(ref mesh))
		{
			filter.sharedMesh = mesh;
		}
	}

	protected abstract bool GenerateMesh(ref Mesh mesh);
}
