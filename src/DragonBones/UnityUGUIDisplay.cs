/*
 * A UGUI graphic that draws an outside mesh instead of building its own. OnPopulateMesh leaves the
 * vertex helper empty, and Rebuild and Update each hand sharedMesh to the CanvasRenderer. Setting
 * a different texture marks the material dirty so it is applied on the next rebuild.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DragonBones
{
	/// <summary>
	/// The Unity UGUI display.
	/// </summary>
	[ExecuteInEditMode, RequireComponent(typeof(CanvasRenderer), typeof(RectTransform)), DisallowMultipleComponent]
	public class UnityUGUIDisplay : MaskableGraphic
	{
		[HideInInspector]
		public Mesh sharedMesh;
		private Texture _texture;
		public override Texture mainTexture
		{
			get
			{
				// Falls back to the material's texture until a texture has been assigned.
				return _texture == null ? material.mainTexture : _texture;
			}
		}
		public Texture texture
		{
			get
			{
				return _texture;
			}
			set
			{
				if (_texture == value)
				{
					return;
				}

				_texture = value;
				SetMaterialDirty();
			}
		}

		protected override void OnPopulateMesh(VertexHelper vh)
		{
			vh.Clear();
		}

		public override void Rebuild(CanvasUpdate update)
		{
			base.Rebuild(update);

			if (canvasRenderer.cull)
			{
				return;
			}

			if (update == CanvasUpdate.PreRender)
			{
				canvasRenderer.SetMesh(sharedMesh);
			}
		}

		void Update()
		{
			canvasRenderer.SetMesh(sharedMesh);
		}
	}
}
