using RoR2;
using UnityEngine;

namespace BelnoTra.Modules {
	internal static class Skins {
		/// <summary>
		/// skinName is the skin's name token. A skin with an unlockable stays locked until it is
		/// unlocked.
		/// </summary>
		internal static SkinDef CreateSkinDef(string skinName, Sprite skinIcon, CharacterModel.RendererInfo[] rendererInfos, SkinnedMeshRenderer mainRenderer, GameObject root, UnlockableDef unlockableDef = null) {
			SkinDef skinDef = ScriptableObject.CreateInstance<SkinDef>();
			skinDef.name = skinName;
			skinDef.nameToken = skinName;
			skinDef.icon = skinIcon;
			skinDef.rendererInfos = rendererInfos;
			skinDef.rootObject = root;
			skinDef.unlockableDef = unlockableDef;
			return skinDef;
		}
	}
}
