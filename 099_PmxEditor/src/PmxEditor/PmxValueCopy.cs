/*
 * Acts as the editor's value clipboard for one number or a vector of up to four floats: State
 * holds the last copied PmxValueData, and the system clipboard gets the same value as
 * comma-separated invariant-culture text. Values are copied from text boxes, strings or the
 * clipboard: the text is trimmed and parsed into one to four floats, and the count picks Float,
 * Vector2, Vector3 or Vector4 before Copy stores it. The PasteToText overloads read State back and
 * write current-culture strings into one to four fields. PmxValueData keeps an int apart and every
 * float kind in one Vector4 whose unused components are zero.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using SlimDX;

namespace PmxEditor
{
    static class PmxVectorCopy
    {
        public static void Copy( PmxValueData v )
        {
            // State takes the passed object itself, not a clone, and is set before the clipboard
            // write so a clipboard failure still leaves the copy in place.
            State = v;

            try
            {
                Clipboard.SetText( ValueToStr( v ) );
            }
            catch ( Exception ) { }
        }

        public static void CopyFromText( params string[] str )
        {
            // Nothing to parse, so State stays as it was.
            if ( str.Length == 0 )
                return;

            // Anything beyond four parts is dropped, e.g. "1,2,3,4,5" keeps 1,2,3,4 and becomes a
            // Vector4; after this and the empty check the length is always 1 to 4.
            if ( str.Length > PmxValueData.MaxCount )
            {
                string[] buf = new string[4];
                Array.Copy( str, buf, 4 );
                str = buf;
            }

            // Trims in place, so when a caller passes its own array, that array's strings are
            // trimmed too.
            for ( int i = 0; i < str.Length; i++ )
                str[i] = str[i].Trim();

            switch ( str.Length )
            {
            case 1:
                float f = 0;
                // Parses with the current culture; text that fails to parse yields 0, so "abc"
                // copies a Float 0 rather than being rejected.
                float.TryParse( str[0], out f );
                Copy( new PmxValueData( f ) );
                break;

            case 2:
                Vector2 v2 = new Vector2();
                // Each component parses on its own, so "1,x" gives (1,0): a bad part becomes 0
                // without affecting the others.
                float.TryParse( str[0], out v2.X );
                float.TryParse( str[1], out v2.Y );
                Copy( new PmxValueData( v2 ) );
                break;

            case 3:
                Vector3 v3 = new Vector3();
                float.TryParse( str[0], out v3.X );
                float.TryParse( str[1], out v3.Y );
                float.TryParse( str[2], out v3.Z );
                Copy( new PmxValueData( v3 ) );
                break;

            case 4:
                Vector4 v4 = new Vector4();
                float.TryParse( str[0], out v4.X );
                float.TryParse( str[1], out v4.Y );
                float.TryParse( str[2], out v4.Z );
                float.TryParse( str[3], out v4.W );
                Copy( new PmxValueData( v4 ) );
                break;

            default:
                break;
            }
        }

        public static void CopyFromTextCtrl( params TextBox[] txtCtrl )
        {
            // Box order decides components: the first box is X, the second Y and so on, and the
            // number of boxes picks the value kind.
            string[] txt = new string[txtCtrl.Length];
            for ( int i = 0; i < txtCtrl.Length; i++ )
                txt[i] = txtCtrl[i].Text;
            CopyFromText( txt );
        }

        public static bool CopyFromClipboard()
        {
            string txt = "";
            try
            {
                // Clipboard access can throw, for example when another process holds the
                // clipboard; the error is swallowed and txt stays empty, which returns false
                // below.
                txt = Clipboard.GetText();
            }
            catch { }

            if ( string.IsNullOrEmpty( txt ) )
                return false;

            string[] spl = txt.Split( ',' );
            if ( spl.Length == 0 )
                return false;

            // The copied text uses invariant numbers; turn them into current-culture text for CopyFromText.
            for ( int i = 0; i < spl.Length; i++ )
            {
                float f;
                // NumberStyles.Float accepts surrounding spaces, so " 2" parses; a part that fails
                // stays as raw text and becomes 0 in CopyFromText. "R" keeps the full float value
                // on the round trip.
                if ( float.TryParse( spl[i], NumberStyles.Float, CultureInfo.InvariantCulture, out f ) )
                    spl[i] = f.ToString( "R" );
            }

            CopyFromText( spl );
            // Reports true for any non-empty clipboard text, even when every part ended up as 0.
            return true;
        }

        /// <summary>
        /// コピーされた値をテキストに貼り付け
        /// </summary>
        /// <param name="str"></param>
        public static void PasteToText( ref string str )
        {
            // Only the first component is written: a vector state gives its X, and an Int state is
            // converted to float.
            str = State.GetValue_Float().ToString();
        }

        /// <summary>
        /// コピーされた値をテキストに貼り付け
        /// </summary>
        /// <param name="str1"></param>
        public static void PasteToText( ref string str1, ref string str2, bool reset = false )
        {
            // With reset both fields are overwritten, and components the state lacks come out as
            // 0, e.g. a Float 3 state gives "3" and "0".
            if ( reset )
            {
                Vector2 v = State.GetValue_Vector2();
                str1 = v.X.ToString();
                str2 = v.Y.ToString();
                return;
            }

            // Without reset only the components the state has are written; for Int or Float the
            // second field keeps its text, and Vector3 or Vector4 are cut to X and Y.
            switch ( State.Kind )
            {
            case PmxValueKind.Int:
            case PmxValueKind.Float:
                str1 = State.GetValue_Float().ToString();
                break;

            case PmxValueKind.Vector2:
            case PmxValueKind.Vector3:
            case PmxValueKind.Vector4:
                Vector2 v = State.GetValue_Vector2();
                str1 = v.X.ToString();
                str2 = v.Y.ToString();
                break;

            default:
                break;
            }
        }

        /// <summary>
        /// コピーされた値をテキストに貼り付け
        /// </summary>
        public static void PasteToText( ref string str1, ref string str2, ref string str3, bool reset = false )
        {
            // Same rule as the two-field form: reset writes X, Y and Z with 0 for missing parts;
            // otherwise a Vector2 state leaves the third field alone and a Vector4 state drops W.
            if ( reset )
            {
                Vector3 v = State.GetValue_Vector3();
                str1 = v.X.ToString();
                str2 = v.Y.ToString();
                str3 = v.Z.ToString();
                return;
            }

            switch ( State.Kind )
            {
            case PmxValueKind.Int:
            case PmxValueKind.Float:
                str1 = State.GetValue_Float().ToString();
                break;

            case PmxValueKind.Vector2:
                Vector2 v2 = State.GetValue_Vector2();
                str1 = v2.X.ToString();
                str2 = v2.Y.ToString();
                break;

            case PmxValueKind.Vector3:
            case PmxValueKind.Vector4:
                Vector3 v = State.GetValue_Vector3();
                str1 = v.X.ToString();
                str2 = v.Y.ToString();
                str3 = v.Z.ToString();
                break;

            default:
                break;
            }
        }

        /// <summary>
        /// コピーされた値をテキストに貼り付け
        /// </summary>
        public static void PasteToText( ref string str1, ref string str2, ref string str3, ref string str4, bool reset = false )
        {
            // With reset all four fields get X, Y, Z and W from State, so a Vector2 (1,2) writes
            // "1","2","0","0"; without reset the same state leaves the last two fields unchanged.
            if ( reset )
            {
                Vector4 v = State.GetValue_Vector4();
                str1 = v.X.ToString();
                str2 = v.Y.ToString();
                str3 = v.Z.ToString();
                str4 = v.W.ToString();
                return;
            }

            switch ( State.Kind )
            {
            case PmxValueKind.Int:
            case PmxValueKind.Float:
                str1 = State.GetValue_Float().ToString();
                break;

            case PmxValueKind.Vector2:
                Vector2 v2 = State.GetValue_Vector2();
                str1 = v2.X.ToString();
                str2 = v2.Y.ToString();
                break;

            case PmxValueKind.Vector3:
                Vector3 v3 = State.GetValue_Vector3();
                str1 = v3.X.ToString();
                str2 = v3.Y.ToString();
                str3 = v3.Z.ToString();
                break;

            case PmxValueKind.Vector4:
                Vector4 v = State.GetValue_Vector4();
                str1 = v.X.ToString();
                str2 = v.Y.ToString();
                str3 = v.Z.ToString();
                str4 = v.W.ToString();
                break;

            default:
                break;
            }
        }

        public static void PasteToTextCtrl( TextBox[] txtCtrl, bool reset = false )
        {
            // The box count picks the overload; a single box ignores reset because the one-field
            // PasteToText always writes, and any count other than 1 to 4 does nothing.
            switch ( txtCtrl.Length )
            {
            case 1:
                string s1 = txtCtrl[0].Text;
                PasteToText( ref s1 );
                txtCtrl[0].Text = s1;
                break;

            case 2:
                // Text is read, passed by ref and written back, so fields the overload leaves
                // alone keep their current text.
                string s2 = txtCtrl[0].Text;
                string s3 = txtCtrl[1].Text;
                PasteToText( ref s2, ref s3, reset );
                txtCtrl[0].Text = s2;
                txtCtrl[1].Text = s3;
                break;

            case 3:
                string s4 = txtCtrl[0].Text;
                string s5 = txtCtrl[1].Text;
                string s6 = txtCtrl[2].Text;
                PasteToText( ref s4, ref s5, ref s6, reset );
                txtCtrl[0].Text = s4;
                txtCtrl[1].Text = s5;
                txtCtrl[2].Text = s6;
                break;

            case 4:
                string s7 = txtCtrl[0].Text;
                string s8 = txtCtrl[1].Text;
                string s9 = txtCtrl[2].Text;
                string sa = txtCtrl[3].Text;
                PasteToText( ref s7, ref s8, ref s9, ref sa, reset );
                txtCtrl[0].Text = s7;
                txtCtrl[1].Text = s8;
                txtCtrl[2].Text = s9;
                txtCtrl[3].Text = sa;
                break;

            default:
                break;
            }
        }

        /// <summary>
        /// 変数を文字列化
        /// </summary>
        /// <returns></returns>
        static string ValueToStr( PmxValueData v )
        {
            // Starts empty, so a kind outside the cases produces an empty clipboard string.
            string s = "";
            switch ( v.Kind )
            {
            case PmxValueKind.Int:
                s = v.GetValue_Int().ToString();
                break;

            case PmxValueKind.Float:
                s = v.GetValue_Float().ToString( CultureInfo.InvariantCulture );
                break;

            case PmxValueKind.Vector2:
                Vector2 v2 = v.GetValue_Vector2();
                // The numbers use the invariant culture, so the decimal separator is never a comma
                // and CopyFromClipboard can split the text apart again.
                s = v2.X.ToString( CultureInfo.InvariantCulture ) + "," + v2.Y.ToString( CultureInfo.InvariantCulture );
                break;

            case PmxValueKind.Vector3:
                Vector3 v3 = v.GetValue_Vector3();
                s = v3.X.ToString( CultureInfo.InvariantCulture ) + "," + v3.Y.ToString( CultureInfo.InvariantCulture ) + "," + v3.Z.ToString( CultureInfo.InvariantCulture );
                break;

            case PmxValueKind.Vector4:
                Vector4 v4 = v.GetValue_Vector4();
                s = v4.X.ToString( CultureInfo.InvariantCulture ) + "," + v4.Y.ToString( CultureInfo.InvariantCulture ) + "," + v4.Z.ToString( CultureInfo.InvariantCulture ) + "," + v4.W.ToString( CultureInfo.InvariantCulture );
                break;

            default:
                break;
            }
            return s;
        }

        /// <summary>
        /// 現在の内容
        /// </summary>
        public static PmxValueData State { get; private set; }

        /// <summary>
        /// 静的コンストラクタ
        /// </summary>
        static PmxVectorCopy()
        {
            // State starts as a Float 0, so pasting before anything is copied writes 0 rather than
            // failing on null.
            State = new PmxValueData();
        }
    }

    /// <summary>
    /// 値データ保持用 ベクトル、整数、浮動小数
    /// </summary>
    class PmxValueData : ICloneable
    {
        /// <summary>
        /// Highest component count a value holds; CopyFromText trims longer input to this size.
        /// </summary>
        public const int MaxCount = 4;


        #region ICloneable メンバ

        object ICloneable.Clone()
        {
            return new PmxValueData( this );
        }

        public PmxValueData Clone()
        {
            return new PmxValueData( this );
        }

        #endregion


        public PmxValueKind Kind { get; set; }

        /// <summary>
        /// m_valN is read only when Kind is Int; m_valF carries every other kind, with X used for
        /// Float and unused components left zero by SetValue.
        /// </summary>
        int m_valN;
        Vector4 m_valF;


        public PmxValueData()
        {
            // m_valF is all zero here, so a default instance reads as Float 0.
            Kind = PmxValueKind.Float;
        }

        public PmxValueData( PmxValueData d )
        {
            this.Kind = d.Kind;
            this.m_valN = d.m_valN;
            // Vector4 is a struct, so the copy has its own components.
            this.m_valF = d.m_valF;
        }

        public PmxValueData( int v )
        {
            SetValue( v );
        }

        public PmxValueData( float v )
        {
            SetValue( v );
        }

        public PmxValueData( Vector2 v )
        {
            SetValue( v );
        }

        public PmxValueData( Vector3 v )
        {
            SetValue( v );
        }

        public PmxValueData( Vector4 v )
        {
            SetValue( v );
        }


        public int GetValue_Int()
        {
            // A float state is truncated toward zero by the cast: 2.7 gives 2 and -2.7 gives -2.
            if ( this.Kind == PmxValueKind.Int )
                return m_valN;
            else
                return (int)m_valF.X;
        }

        public float GetValue_Float()
        {
            if ( this.Kind == PmxValueKind.Int )
                return m_valN;
            else
                return m_valF.X;
        }

        public Vector2 GetValue_Vector2()
        {
            // An Int state fills X and zeros the rest; float kinds return their stored components,
            // which are zero past the kind's own size, e.g. Float 5 gives (5,0).
            if ( this.Kind == PmxValueKind.Int )
                return new Vector2( m_valN, 0 );
            else
                return new Vector2( m_valF.X, m_valF.Y );
        }

        public Vector3 GetValue_Vector3()
        {
            if ( this.Kind == PmxValueKind.Int )
                return new Vector3( m_valN, 0, 0 );
            else
                return new Vector3( m_valF.X, m_valF.Y, m_valF.Z );
        }

        public Vector4 GetValue_Vector4()
        {
            if ( this.Kind == PmxValueKind.Int )
                return new Vector4( m_valN, 0, 0, 0 );
            else
                return m_valF;
        }

        public void SetValue( int v )
        {
            // Only the field for the new kind is written; the other keeps a stale value that the
            // getters ignore because they check Kind first.
            this.Kind = PmxValueKind.Int;
            m_valN = v;
        }

        public void SetValue( float v )
        {
            this.Kind = PmxValueKind.Float;
            // Y, Z and W are cleared so wider getters read 0 for them.
            m_valF = new Vector4( v, 0, 0, 0 );
        }

        public void SetValue( Vector2 v )
        {
            this.Kind = PmxValueKind.Vector2;
            m_valF = new Vector4( v.X, v.Y, 0, 0 );
        }

        public void SetValue( Vector3 v )
        {
            this.Kind = PmxValueKind.Vector3;
            m_valF = new Vector4( v.X, v.Y, v.Z, 0 );
        }

        public void SetValue( Vector4 v )
        {
            this.Kind = PmxValueKind.Vector4;
            m_valF = v;
        }


        // Copy:://
        public void CopyToInt( ref int v )
        {
            // Same truncation as GetValue_Int.
            if ( this.Kind == PmxValueKind.Int )
                v = m_valN;
            else
                v = (int)m_valF.X;
        }

        public void CopyToFloat( ref float v )
        {
            if ( this.Kind == PmxValueKind.Int )
                v = m_valN;
            else
                v = m_valF.X;
        }

        public void CopyToVector2( ref Vector2 v )
        {
            // Unlike GetValue_Vector2, this writes only the components the kind has and keeps the
            // rest of v: v=(7,8) with a Float 5 state becomes (5,8).
            switch ( this.Kind )
            {
            case PmxValueKind.Int:
                v.X = m_valN;
                break;

            case PmxValueKind.Float:
                v.X = m_valF.X;
                break;

            case PmxValueKind.Vector2:
            case PmxValueKind.Vector3:
            case PmxValueKind.Vector4:
                v.X = m_valF.X;
                v.Y = m_valF.Y;
                break;

            default:
                break;
            }
        }

        public void CopyToVector3( ref Vector3 v )
        {
            // Writes X for Int and Float, X and Y for Vector2, and X, Y and Z for Vector3 and
            // Vector4, leaving the other components of v as they were.
            switch ( this.Kind )
            {
            case PmxValueKind.Int:
                v.X = m_valN;
                break;

            case PmxValueKind.Float:
                v.X = m_valF.X;
                break;

            case PmxValueKind.Vector2:
                v.X = m_valF.X;
                v.Y = m_valF.Y;
                break;

            case PmxValueKind.Vector3:
            case PmxValueKind.Vector4:
                v.X = m_valF.X;
                v.Y = m_valF.Y;
                v.Z = m_valF.Z;
                break;

            default:
                break;
            }
        }

        public void CopyToVector4( ref Vector4 v )
        {
            // Each kind writes exactly its own components, so v=(1,2,3,4) with a Vector2 (9,9)
            // state becomes (9,9,3,4).
            switch ( this.Kind )
            {
            case PmxValueKind.Int:
                v.X = m_valN;
                break;

            case PmxValueKind.Float:
                v.X = m_valF.X;
                break;

            case PmxValueKind.Vector2:
                v.X = m_valF.X;
                v.Y = m_valF.Y;
                break;

            case PmxValueKind.Vector3:
                v.X = m_valF.X;
                v.Y = m_valF.Y;
                v.Z = m_valF.Z;
                break;

            case PmxValueKind.Vector4:
                v.X = m_valF.X;
                v.Y = m_valF.Y;
                v.Z = m_valF.Z;
                v.W = m_valF.W;
                break;

            default:
                break;
            }
        }
    }
}
