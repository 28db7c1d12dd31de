/*
 * Draws and edits an AnimationCurve at runtime inside IMGUI, over the time range 0 to 1 and the
 * value range -1 to 1. A time slider sets a cursor; when the cursor lands exactly on a key's time,
 * that key is selected and can be removed or have its value and tangent changed, and otherwise a
 * key can be added there. DrawGraph uses GL to paint the background, grid, curve, cursor and keys
 * into a 780 by 400 area and, during the repaint, DrawKeys recomputes the selection that the next
 * GUI event uses. Init must run before ModifyCurve, which is called each GUI pass and returns the
 * edited curve.
 */
using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
    public partial class RuntimeCurveEditor
    {
        /// <summary>
        /// Material built from Unity's built-in "Hidden/Internal-Colored" shader, so GL lines use
        /// their vertex colours.
        /// </summary>
        Material mat;
        
        public AnimationCurve curve;
        public bool addPoint, removePoint, jumpToPrevPoint, jumpToNextPoint;
        public bool _pointSelected;
        /// <summary>
        /// index is the selected key or -1; the lastIndex fields record which key the cached value
        /// and tangent belong to, and -1 forces a reload from the curve.
        /// </summary>
        int index, lastIndexValue, lastIndexTangent;
        GUIStyle style;
        public float tangent, time, value;

        public RuntimeCurveEditor(AnimationCurve _curve)
        {
            // Starting at -1 makes the first edit of any key load its stored value rather than a
            // leftover one.
            lastIndexValue = lastIndexTangent = -1;
            curvePointsColor = Color.red;
            controlPosColor = Color.green;
            selectedPointColor = Color.blue;
            
            curve = _curve;
            Shader shader = Shader.Find("Hidden/Internal-Colored");
            mat = new Material(shader);
        }
        
        /// <summary>
        /// Creates the right-aligned style used for the tangent row's labels in ModifyCurve.
        /// </summary>
        public void Init()
        {
            style = new GUIStyle();
            style.alignment = TextAnchor.MiddleRight;
        }

        #region UI

        /// <summary>
        /// The new key takes the curve's current value at that time, so adding it barely changes
        /// the curve's shape.
        /// </summary>
        void AddPoint(float _time)
        {
            curve.AddKey(_time, curve.Evaluate(_time));
            // Clearing the toggle makes it act as a one-shot button.
            addPoint = false;
            value = curve.Evaluate(_time);
        }

        /// <summary>
        /// All indices return to -1 because removing a key shifts the positions of the keys after
        /// it.
        /// </summary>
        void RemovePoint(int _index)
        {
            curve.RemoveKey(_index);
            lastIndexTangent = lastIndexValue = index = -1;
            _pointSelected = false;
            removePoint = false;
        }

        /// <summary>
        /// Selection uses exact float equality between the cursor and a key time, so a key is
        /// usually selected only after JumpToPoint or AddPoint set the cursor to its time.
        /// </summary>
        void DrawKeys()
        {
            _pointSelected = false;
            index = -1;
            for (int i = 0; i < curve.length; i++)
            {
                Vector2 center = new Vector2(curve.keys[i].time, curve.keys[i].value);

                if(time != curve.keys[i].time) {
                    DrawCircle(center, 0.015f, curvePointsColor);
                }

                if(time == curve.keys[i].time) {
                    DrawCircle(center, 0.015f, selectedPointColor);
                    _pointSelected = true;
                    index = i;
                }
            }

            // With no key under the cursor, the cached indices are cleared so returning to a key
            // reloads its value and tangent.
            if (index == -1)
                lastIndexTangent = lastIndexValue = index;
        }

        public AnimationCurve ModifyCurve()
        {
            GUILayout.BeginHorizontal();
            
            jumpToPrevPoint = GUILayout.Toggle(jumpToPrevPoint, "Jump to previous point", GUILayout.Width(150));
            if(jumpToPrevPoint)
                JumpToPoint(-1);
            
            jumpToNextPoint = GUILayout.Toggle(jumpToNextPoint, "Jump to next point", GUILayout.Width(150));
            if(jumpToNextPoint)
                JumpToPoint(1);
            
            // Offers Add when the cursor is between keys and Remove when it is on one, using the
            // selection from the last repaint.
            if(!_pointSelected) {
                addPoint = GUILayout.Toggle(addPoint, "Add Point", GUILayout.Width(150));
                if(addPoint)
                    AddPoint(time);
            }

            else {
                removePoint = GUILayout.Toggle(removePoint, "Remove Point", GUILayout.Width(150));
                if(removePoint)
                    RemovePoint(index);
            }
            
            GUILayout.EndHorizontal();
            GUILayout.Label("Speed/Value: ", GUILayout.Width(150));
            // Cursor position along the curve, from 0 to 1.
            time = GUILayout.HorizontalSlider(time, 0, 1, GUILayout.Width(800));
            
            GUILayout.BeginHorizontal();
            // The vertical value slider is drawn to the left of the graph in the same row.
            if(_pointSelected)
                ChangeValue(curve.Evaluate(time));
            else 
                GUILayout.Label(" ", GUILayout.Width(10));
            
            // Saves the selection before DrawGraph, where DrawKeys may change it during a repaint,
            // so the tangent row below uses the same key as the value slider above.
            bool pointSelected = _pointSelected;
            int selectedIndex = index;
            GUI.enabled = true;
            DrawGraph();
            int drawnIndex = index;
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            if(pointSelected) {
                index = selectedIndex;
                GUILayout.Label("Edit Tangent: ", style, GUILayout.Width(150), GUILayout.Height(20));
                // Seeds the slider from the key's out tangent; ChangeTangent then writes the
                // result to both tangents.
                ChangeTangent(curve.keys[index].outTangent);
                index = drawnIndex;
            }

            else {
                GUILayout.Label(" ", style, GUILayout.Width(150), GUILayout.Height(20));
            }
            
            GUILayout.EndHorizontal();

            return curve;
        }

        /// <summary>
        /// Clears the selection and cached indices, so the next pass reloads the value and tangent
        /// from the curve.
        /// </summary>
        public void AllowOverwrite()
        {
            if(_pointSelected) {
                lastIndexValue = lastIndexTangent = -1;
                _pointSelected = false;
            }
        }

        /// <summary>
        /// Wraps around: with 3 keys, index 2 plus 1 goes to 0, and index -1 (no selection) minus 1
        /// gives -2, which wraps to 2.
        /// </summary>
        void JumpToPoint(int direction)
        {
            if (curve.length == 0) {
                jumpToNextPoint = jumpToPrevPoint = false;
                return;
            }
            index += direction;
            index = index < 0 ? curve.length - 1 : index;
            index = index > curve.length - 1 ? 0 : index;
            // Setting the cursor exactly to the key's time lets DrawKeys's equality test select it
            // on the next repaint.
            time = curve.keys[index].time;

            jumpToNextPoint = jumpToPrevPoint = false;
        }

        /// <summary>
        /// Reloads the cached value only when the selected key changes, so the slider position
        /// persists while one key is being edited.
        /// </summary>
        void ChangeValue(float _value)
        {
            if (index != lastIndexValue)
                value = _value;
            
            // The range runs from 1 down to -1, so the top of the slider is the highest value.
            value = GUILayout.VerticalSlider(value, 1, -1, GUILayout.Height(400), GUILayout.Width(10));
            
            // AnimationCurve.keys returns a copy, so the array is changed and then assigned back;
            // this happens on every call, even without a change.
            Keyframe[] keys = curve.keys;
            keys[index].value = value;
            curve.keys = keys;
            
            lastIndexValue = index;
        }

        void ChangeTangent(float _tangent)
        {
            if (index != lastIndexTangent)
                tangent = _tangent;
            
            // Tangent range is -10 to 10; the reversed bounds put 10 at the left end.
            tangent = GUILayout.HorizontalSlider(tangent, 10, -10, GUILayout.Width(150), GUILayout.Height(20));
            
            Keyframe[] keys = curve.keys;
            keys[index].outTangent = tangent;
            // The same value goes to both tangents, so the key stays smooth.
            keys[index].inTangent = tangent;
            curve.keys = keys;
            
            lastIndexTangent = index;
        }

        #endregion

        #region Drawing

        void DrawGraph()
        {
            // Reserves a fixed 780 by 400 area; with ratios of 0, Shrink returns it unchanged.
            Rect r = GUILayoutUtility.GetRect(780, 400, GUILayout.Width(780), GUILayout.Height(400));
            r = Shrink(r, 0, 0);
            // GL drawing happens only during Repaint, so DrawKeys updates the selection once per
            // repaint.
            if(Event.current.type == EventType.Repaint) {
                Matrix4x4 originalMatrix = GUI.matrix;
                // Moves the origin to the area's bottom-left and scales by width and minus height,
                // so the unit square fills the area with y pointing up.
                GUI.matrix = Matrix4x4.TRS(new Vector3(r.x, r.yMax, 0), Quaternion.identity, new Vector3(1,1,1));
                GUIUtility.ScaleAroundPivot(new Vector2(r.width, -r.height), Vector2.zero);
                
                GL.PushMatrix();
                // Clears the depth buffer only; the colour buffer is kept.
                GL.Clear(true, false, Color.black);
                
                // Must run before the GL calls so they draw with the coloured material.
                mat.SetPass(0);
                DrawBackground();
                DrawGrid();
                
                DrawCurve(curve, controlPosColor);
                DrawTreshold();
                
                DrawControl();
                DrawKeys();

                GL.PopMatrix();
                GUI.matrix = originalMatrix;
            }
        }

        void DrawBackground()
        {
            GL.Begin(GL.QUADS);
            GL.Color(Color.black);
            GL.Vertex3(0, 0, 0);
            GL.Vertex3(1, 0, 0);
            GL.Vertex3(1, 1, 0);
            GL.Vertex3(0, 1, 0);
            GL.End();
        }

        void DrawGrid()
        {
            GL.Begin(GL.LINES);

            Color gridColor = Color.white;
            gridColor.a = 0.15f;
            GL.Color(gridColor);
                
            int vCount = 10;
            for(int i=0; i<=vCount; i++) {
                float percent = (float)i/vCount;
                
                GL.Vertex3(percent, 0, 0);
                GL.Vertex3(percent, 1, 0);
            }
            
            int hCount = 20;
            for(int i=0; i<=hCount; i++) {
                float percent = (float)i/hCount;
                
                GL.Vertex3(0, percent, 0);
                GL.Vertex3(1, percent, 0);

                if(i == hCount/2) {
                    GL.Vertex3(0, percent + 0.002f, 0);
                    GL.Vertex3(1, percent + 0.002f, 0);
                    GL.Vertex3(0, percent - 0.002f, 0);
                    GL.Vertex3(1, percent - 0.002f, 0);
                }
            }

            GL.End();
        }

        void DrawCurve(AnimationCurve curve, Color c)
        {
            float step = 0.01f;
            GL.Begin(GL.LINE_STRIP);
            GL.Color(c);
            
            for(float i=0; i<=1; i+=step) {
                float x = i;
                // Maps value -1..1 to 0..1: a value of 0.4 is drawn at y = 0.7.
                float y = curve.Evaluate(x)/2 + 0.5f;
                
                GL.Vertex3(x, y, 0);
            }
            
            GL.End();
        }

        /// <summary>
        /// Both lines are drawn as the vertical segment at x = 1, the graph's right edge, and the
        /// blue one is drawn last.
        /// </summary>
        void DrawTreshold()
        {
            GL.Begin(GL.LINES);
            GL.Color(Color.yellow);
            HorizontalLine(1);
            
            GL.Color(Color.blue);
            HorizontalLine(1);
            GL.End();
        }

        /// <summary>
        /// Draws a vertical white line at the cursor time and marks the curve's value at that time.
        /// </summary>
        void DrawControl()
        {
            GL.Begin(GL.LINES);
            GL.Color(Color.white);
            HorizontalLine(time);
            GL.End();

            Vector2 valuePoint = new Vector2(time, curve.Evaluate(time));
            Vector2 timePoint = new Vector2(time, curve.Evaluate(time));
            DrawCircle(valuePoint, 0.015f, curvePointsColor);
            DrawCircle(timePoint, 0.015f, controlPosColor);
        }

        /// <summary>
        /// Despite its name, this draws a vertical segment from (x, 0) to (x, 1).
        /// </summary>
        void HorizontalLine(float x)
        {
            GL.Vertex3(x, 0, 0);
            GL.Vertex3(x, 1, 0);
        }

        /// <summary>
        /// Draws 10 segments, using 11 points so the loop closes; the radius is in unit space, so
        /// 0.015 becomes about 11.7 px across and 6 px tall in the 780 by 400 area.
        /// </summary>
        void DrawCircle(Vector2 center, float r, Color c)
        {
            GL.Begin(GL.LINE_STRIP);
            GL.Color(c);
            
            center.y = center.y/2 + 0.5f;

            int tesselation = 10;
            for(int i=0; i<=tesselation; i++)
            {
                float f = Mathf.PI * 2 * i / tesselation;
                float x = center.x + r * Mathf.Cos(f);
                float y = center.y + r * Mathf.Sin(f);

                GL.Vertex3(x, y, 0);
            }
    
            GL.End();
        }
    
        /// <summary>
        /// Trims half of the given fraction from each side: widthRatio 0.1 on width 780 removes 39
        /// px per side, which leaves 702.
        /// </summary>
        Rect Shrink(Rect r, float widthRatio, float heightRatio)
        {
            float width = r.width * widthRatio * 0.5f;
            r.xMin += width;
            r.xMax -= width;
            float height = r.height * heightRatio * 0.5f;
            r.yMin += height;
            r.yMax -= height;
            
            return r;
        }
        #endregion
    }
}
