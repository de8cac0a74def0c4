/*
 * Mesh effect that lays text out vertically. It moves each glyph's centre with a fixed matrix and
 * rebuilds the glyph's quad upright around that point at its original width and height. Type picks
 * the direction; None leaves the mesh untouched.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VerticalText:BaseMeshEffect
{
	#region Mono Methods.
	static VerticalText()
	{
		// At π/2 the rows are (0,1) and (−1,0), so MultiplyVector maps (x,y) to (y,−x): a centre
		// at (0,5) moves to (5,0).
		float angle  = Mathf.PI / 2;
		RightMatrix = new Matrix4x4();
		RightMatrix.SetRow(0, new Vector4(Mathf.Cos(angle), Mathf.Sin(angle), 0, 0));
		RightMatrix.SetRow(1, new Vector4(-Mathf.Sin(angle), Mathf.Cos(angle), 0, 0));
		RightMatrix.SetRow(2, new Vector4(0, 0, 1, 0));
		RightMatrix.SetRow(3, new Vector4(0, 0, 0 ,1));
		angle  = -Mathf.PI / 2;
		Matrix4x4 matrixLeft1 = new Matrix4x4();
		matrixLeft1.SetRow(0, new Vector4(Mathf.Cos(angle), Mathf.Sin(angle), 0, 0));
		matrixLeft1.SetRow(1, new Vector4(-Mathf.Sin(angle), Mathf.Cos(angle), 0, 0));
		matrixLeft1.SetRow(2, new Vector4(0, 0, 1, 0));
		matrixLeft1.SetRow(3, new Vector4(0, 0, 0 ,1));
		angle  = Mathf.PI;
		Matrix4x4 matrixLeft2 = new Matrix4x4();
		matrixLeft2.SetRow(0, new Vector4(Mathf.Cos(angle), 0 ,Mathf.Sin(angle), 0));
		matrixLeft2.SetRow(1, new Vector4(0, 1, 0, 0));
		matrixLeft2.SetRow(2, new Vector4(-Mathf.Sin(angle), 0 ,Mathf.Cos(angle), 0));
		matrixLeft2.SetRow(3, new Vector4(0, 0, 0,1));
		// matrixLeft1 maps (x,y) to (−y,x) and matrixLeft2 maps (x,y,z) to (−x,y,−z). Their
		// product maps (x,y,z) to (−y,−x,−z), so (0,5) goes to (−5,0), mirroring the right-hand
		// case.
		LeftMatrix = matrixLeft1 * matrixLeft2;
	}

	public override void ModifyMesh (VertexHelper toFill)
	{
		if(toFill == null)
			return;

		if(Type == VerticalType.None)
			return;
		
		// Any type other than LeftToRight, meaning RightToLeft here, uses RightMatrix.
		Matrix4x4 matrix = Type == VerticalText.VerticalType.LeftToRight ? LeftMatrix : RightMatrix;

		List<UIVertex> vertextes = new List<UIVertex>();//修改后的顶点数组
		toFill.GetUIVertexStream(vertextes);
		UIVertex[] verts = vertextes.ToArray();
		// Assumes six stream vertices per glyph, two triangles, with v0, v1 and v2 as the
		// top-left, top-right and bottom-right corners. Example: v0 (0,10), v1 (8,10), v2 (8,0)
		// give halfWidth 4, halfHeight 5 and centre (4,5), which RightMatrix moves to (5,−4).
		for(int i=0;i<verts.Length;i+=6)//遍历所有字符
		{
			float halfHeight = Mathf.Abs(verts[i + 1].position.y - verts[i + 2].position.y) / 2;
			float halfWidth = Mathf.Abs(verts[i + 1].position.x - verts[i].position.x) / 2;
			Vector3 posOrigin = (verts[i].position + verts[i + 2].position) / 2;
			posOrigin = matrix.MultiplyVector(posOrigin);
			// The offsets are not rotated, so the glyph stays upright and only its position
			// changes; UVs and colours are kept.
			verts[i].position = posOrigin + new Vector3(-halfWidth, halfHeight, 0);
			verts[i+1].position = posOrigin + new Vector3(halfWidth, halfHeight, 0);
			verts[i+2].position = posOrigin + new Vector3(halfWidth, -halfHeight, 0);
			verts[i+3].position = posOrigin + new Vector3(halfWidth, -halfHeight, 0);
			verts[i+4].position = posOrigin + new Vector3(-halfWidth, -halfHeight, 0);
			verts[i+5].position = posOrigin + new Vector3(-halfWidth, halfHeight, 0);
			// UIVertex is a struct, so the edited copies must be written back into the list.
			vertextes[i] = verts[i];
			vertextes[i+1] = verts[i+1];
			vertextes[i+2] = verts[i+2];
			vertextes[i+3] = verts[i+3];
			vertextes[i+4] = verts[i+4];
			vertextes[i+5] = verts[i+5];
		}

		// The rebuilt stream replaces the original mesh as plain triangles.
		toFill.Clear();
		toFill.AddUIVertexTriangleStream(vertextes);
	}
	#endregion

	#region Private Fields.
	static Matrix4x4 LeftMatrix;
	static Matrix4x4 RightMatrix;
	#endregion

	#region Public Fields.
	public enum VerticalType
	{
		None,
		LeftToRight,
		RightToLeft
	}
	/// <summary>
	/// The default None makes ModifyMesh return without changes.
	/// </summary>
	public VerticalType Type = VerticalType.None;
	#endregion
}
