/*
 * Defines a data model for vector paths in an image. Paths holds the image size and a list of
 * layers, each layer holds a list of shapes, and each shape holds a list of points. The string
 * constants hold element names, and three fields hold a current layer, shape and point.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathsLoader
{
	//Work points
	const string tagRoot = "doc";
	const string tagImage = "image";
	const string tagWidth = "width";
	const string tagHeight = "height";

	const string tagLayer = "layer";

	const string tagShape = "shape";

	const string tagPoint = "point";
	const string tagXpos = "xpos";
	const string tagYpos = "ypos";
	
	private Layer workLayer;
	private Shape workShape;
	private Point workPoint;

	//final structure of all points and pats in the image
	private Paths workPaths = new Paths ();

	public class Point
	{
		public float x;
		public float y;

		public Point()
		{
			x = y = 0.0f;
		}

		public Point(float X, float Y)
		{
			x = X;
			y = Y;
		}
	}

	public class Shape
	{
		public List<Point> points;

		public Shape()
		{
			points = new List<Point>();
		}

		public void AddPoint(Point point)
		{
			points.Add(point);
		}
	}

	public class Layer
	{
		public List<Shape> shapes;
		public string name;

		public Layer()
		{
			shapes = new List<Shape>();
			// Layers without a name print as "empty" in DebugLog.
			name = "empty";
		}

		public void AddShape(Shape shape)
		{
			shapes.Add(shape);
		}

	}

	public class Paths
	{
		public float width;
		public float height;
		public List<Layer> layers;

		public Paths()
		{
			width = height = 0;
			layers = new List<Layer>();
		}

		public void AddLayer(Layer layer)
		{
			layers.Add(layer);
		}

		/// <summary>
		/// Mirrors every y across the image height: with height 100, y 30 becomes 70. A second call
		/// restores the points, and with the default height of 0 it only flips the sign.
		/// </summary>
		public void InvertVertical()
		{
			foreach(Layer layer in layers)
			{
				foreach(Shape shape in layer.shapes)
				{
					foreach(Point point in shape.points)
					{
						point.y = height - point.y;
					}
				}
			}
		}

		public void DebugLog()
		{
			Debug.Log("Paths [" + width + "x" + height + "]:");
			foreach(Layer layer in layers)
			{
				Debug.Log("Layer #" + layer.name + " :");
				foreach(Shape shape in layer.shapes)
				{
					Debug.Log("Shape :");
					foreach(Point point in shape.points)
					{
						Debug.Log("Point = (" + point.x + "; " + point.y + ")");
					}
				}
			}
		}
	}
}
