/*
 * Builds an on-screen list of debug buttons with Unity's immediate-mode GUI. A lazily created
 * single instance owns one GuiLayerView component on a new GameObject. The static AddButton passes
 * each label and callback through Init to that view, which stacks the buttons vertically and runs
 * a callback on the frame its button is clicked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.External_Assets.Utils
    {
        public class GuiButtonManager
        {
            static GuiButtonManager m_Insance;

            GuiLayerView m_GuiLayerView;

            /// <summary>
            /// Returns the shared instance, creating it and its GameObject on the first call only.
            /// </summary>
            public static GuiButtonManager Init()
            {
                if (m_Insance == null)
                {
                    m_Insance = new GuiButtonManager();
                }

                return m_Insance;
            }

            /// <summary>
            /// Each construction spawns another "~DynamicDebug" GameObject, so going through Init
            /// is what keeps a single view.
            /// </summary>
            public GuiButtonManager()
            {
                GameObject go = new GameObject("~DynamicDebug");
                m_GuiLayerView = go.AddComponent<GuiLayerView>();
            }

            public static void AddButton(string text, Action action)
            {
                Init().m_GuiLayerView.AddButton(text, action);
            }
        }

        public class GuiLayerView : MonoBehaviour
        {
            /// <summary>
            /// Field initializers read the screen size when the component is created, so a
            /// 1920x1080 screen gives 480 by 54 pixel buttons that keep that size.
            /// </summary>
            private float buttonWidth = 0.25f * Screen.width;
            private float buttonHeight = 0.05f * Screen.height;
            private List<ButtonGui> m_buttons = new List<ButtonGui>();
            
            
            
            internal class ButtonGui
            {
                public Rect rec;
                public GUIContent context;
                public Action action;

                public ButtonGui(Rect rec, GUIContent context, Action action)
                {
                    this.rec = rec;
                    this.context = context;
                    this.action = action;
                }
            }

            private Texture2D blackTexture;

            private void Awake()
            {
                // Only pixel (0,0) is set explicitly before Apply uploads the texture.
                blackTexture = new Texture2D(550, 100);
                blackTexture.SetPixel(0, 0, Color.black);
                blackTexture.Apply();

            }

            public void OnGUI()
            {
                // The integer-division assignment below overrides this one; a 1920-pixel-wide
                // screen gets font size 54.
                GUI.skin.button.fontSize = (int)(0.035f * Screen.width);
                GUI.skin.button.normal.background = blackTexture;
                GUI.skin.button.fontSize = Screen.width / 35;
                for (int i = 0; i < m_buttons.Count; i++)
                {
                    var element = m_buttons[i];
                    if (GUI.Button(element.rec, element.context))
                    {
                        element.action.Invoke();
                    }                    
                }
            }
            public void AddButton(string text, Action action)
            {
                var context = new GUIContent();
                context.text = text;
                // Rows are placed by index at y = count * 1.25 * height + 10, so with height 54
                // the third button (count 2) sits at y 145.
                m_buttons.Add(new ButtonGui(new Rect(10, m_buttons.Count * (buttonHeight * 1.25f) + 10, buttonWidth, buttonHeight), context, action));
            }
        }
    }
