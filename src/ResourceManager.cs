/*
 * Keeps a lazily created single instance that records, for each Resources path, which materials
 * use the texture loaded from it. ApplyTextureToMaterial first detaches the material from every
 * record, then loads and assigns the texture and files the material under that path, creating a
 * record when none exists. Removal drops the material from all records and clears its texture. For
 * each record left empty, it unloads the texture the material had and discards the record.
 */
using UnityEngine;
using System.Collections.Generic;

	public class ResourceManager
	{
		private class TextureRef
		{
			public string resourceName;
			public List<Material> referencingMaterials = new List<Material>();
			
			public TextureRef(string newName)
			{
				resourceName = newName;
			}
			
		}
		
		private List<TextureRef> textureReferences = new List<TextureRef>();
	
		private static ResourceManager myInstance = null;
		public static ResourceManager Instance
		{
			get
			{
				if (myInstance == null)
				{
					myInstance = new ResourceManager();
				}
				return myInstance;
			}
		}

		public void ApplyTextureToMaterial(Material toApply, string resourceName)
		{
			// We are going to refresh this texture, so kill off this reference
			RemoveMaterialFromTextureReference(toApply);

			toApply.mainTexture = (Texture2D)Resources.Load(resourceName);
			
			bool addRefToMaterial = false;
			foreach (TextureRef tex in textureReferences)
			{
				if (tex.resourceName == resourceName)
				{
					tex.referencingMaterials.Add(toApply);
					addRefToMaterial = true;
				}
			}
			
			if (!addRefToMaterial)
			{
				TextureRef newRef = new TextureRef(resourceName);
				newRef.referencingMaterials.Add(toApply);
				textureReferences.Add(newRef);
			}
		}
		
		public void RemoveMaterialFromTextureReference(Material toRemove)
		{
			// We will need to clean up from these
			List<TextureRef> toCleanUp = new List<TextureRef>();
			foreach (TextureRef tex in textureReferences)
			{
				tex.referencingMaterials.Remove(toRemove);
				
				if (tex.referencingMaterials.Count == 0)
				{
					toCleanUp.Add(tex);
				}
			}
			
			// The old texture is read before clearing because it is the one unloaded below.
			Texture oldTexture = toRemove.mainTexture;
			toRemove.mainTexture = null;

			foreach (TextureRef tex in toCleanUp)
			{
				if (oldTexture != null)
				{
					Resources.UnloadAsset(oldTexture);
				}
				textureReferences.Remove(tex);
			}

			toRemove.mainTexture = null;
		}
}
