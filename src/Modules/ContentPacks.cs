/*
 * Adds itself to ContentManager's provider event in Initialize; when the game loads, it fills one
 * ContentPack from Content's lists and copies that pack into the game's output. Initialize must
 * run before the game collects providers, and Content must be filled before LoadStaticContentAsync
 * runs.
 */
using System.Collections;
using RoR2.ContentManagement;

namespace BelnoTra.Modules {
	/// <summary>
	/// Offers the mod's content to the game when the game collects its content packs.
	/// </summary>
	internal class ContentPacks : IContentPackProvider {
		internal ContentPack contentPack = new ContentPack();

		public string identifier => JallatixMachinistPlugin.MODUID;

		public void Initialize() {
			ContentManager.collectContentPackProviders += ContentManager_collectContentPackProviders;
		}

		private void ContentManager_collectContentPackProviders(ContentManager.AddContentPackProviderDelegate addContentPackProvider) {
			addContentPackProvider(this);
		}

		/// <summary>
		/// Finishes in one step; AddRange appends, so a second call would add every entry again.
		/// </summary>
		public IEnumerator LoadStaticContentAsync(LoadStaticContentAsyncArgs args) {
			contentPack.identifier = identifier;
			contentPack.bodyPrefabs.AddRange(Content.bodyPrefabs);
			contentPack.survivorDefs.AddRange(Content.survivorDefs);
			contentPack.skillFamilies.AddRange(Content.skillFamilies);
			contentPack.skillDefs.AddRange(Content.skillDefs);
			contentPack.entityStateTypes.AddRange(Content.entityStates);
			contentPack.buffDefs.AddRange(Content.buffDefs);
			contentPack.projectilePrefabs.AddRange(Content.projectilePrefabs);
			// The mastery unlockable comes from JallatixUnlockables rather than from Content's
			// lists.
			contentPack.unlockableDefs.Add(JallatixUnlockables.JallatixMasteryUnlockableDef);
			yield break;
		}

		public IEnumerator GenerateContentPackAsync(GetContentPackAsyncArgs args) {
			// Copies into the game's output pack rather than handing over this one.
			ContentPack.Copy(contentPack, args.output);
			yield break;
		}
	}
}
