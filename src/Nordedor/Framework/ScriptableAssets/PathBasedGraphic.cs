/*
 * Turns an image file path, kept as a persistent string, into a sprite. The path lives in
 * Value.String; Awake restores it through Init and then loads, SetImagePath stores a new path
 * (which saves it) and loads, and the Graphic getter loads lazily while no sprite exists. When
 * nothing could be loaded, Graphic returns _Default.
 */
using System.IO;
using Nordedor.Framework.Core.EditorAtributes;
using UnityEngine;

namespace Nordedor.Framework.ScriptableAssets
{
    [CreateAssetMenu(fileName = "PathBasedGraphic", menuName = "Persistent Object/Path Based Graphic")]
    public class PathBasedGraphic : PersistentString
    {
        public Sprite _Default;

        [SerializeField]
        [DisableInInspector]
        private Sprite _graphic;

        public Sprite Graphic
        {
            get
            {
                // Retries the load on every read while no sprite exists and a path is set, so a
                // missing or undecodable file keeps returning _Default.
                if (_graphic == null && !string.IsNullOrEmpty(Value.String))
                {
                    LoadGraphic();
                }
                return _graphic == null ? _Default : _graphic;
            }
        }

        void Awake()
        {
            Init();
            if (!string.IsNullOrEmpty(Value.String))
            {
                LoadGraphic();
            }
        }

        public void SetImagePath(string path)
        {
            Value.String = path;
            LoadGraphic();
        }

        public void LoadGraphic()
        {
            Texture2D tex = LoadTexture(Value.String);
            if (tex != null)
            {
                // The sprite spans the whole texture, pivots at its bottom-left corner and uses
                // one pixel per world unit.
                _graphic = Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height),
                    new Vector2(0.0f, 0.0f), 1.0f);
            }
        }

        private Texture2D LoadTexture(string FilePath)
        {
            if (File.Exists(FilePath))
            {
                var FileData = File.ReadAllBytes(FilePath);
                // The 2x2 size is a placeholder; LoadImage resizes the texture to the image and
                // returns false for bytes it cannot decode, which yields null here.
                var Tex2D = new Texture2D(2, 2);
                if (Tex2D.LoadImage(FileData))
                {
                    return Tex2D;
                }
            }
            return null;
        }
    }
}
