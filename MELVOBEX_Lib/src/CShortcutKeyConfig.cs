/*
 * Holds one Windows Forms key combination as a Keys bit mask and converts it to and from text.
 * Code sets the value with Assign and reads it back through the implicit conversion to Keys.
 * WriteXml stores the Keys.ToString text, and ReadXml turns that text back into bits with the
 * one-argument translate. A stored value therefore survives a save and load only if translate
 * accepts the text ToString produced for it. translate splits the text on commas, turns the exact
 * words Alt, Shift and Control into modifier bits, and looks the one remaining word up in a fixed
 * alias table. The four-argument overload builds such a string from three flags and a key name,
 * then passes it to the one-argument overload.
 */
using System.Windows.Forms;

/// <summary>
/// キーコンフィグで使うキーコードを格納します。
/// </summary>
public class CShortcutKeyConfig : System.Xml.Serialization.IXmlSerializable
{
    /// <summary>
    /// The whole state of the object: a key code in the low bits with modifier bits (Shift,
    /// Control, Alt) OR-ed on top, e.g. Keys.S | Keys.Control. It starts as Keys.None, which is
    /// zero.
    /// </summary>
    private Keys keys;

	/// <summary>
	/// コンストラクタ。
	/// </summary>
	public CShortcutKeyConfig() {
		// With None, an unset object serializes as the text None. Reading that back matches no
		// table entry and returns Keys.None again, so an unset shortcut survives a round trip
		// unchanged.
		keys = Keys.None;
	}

	/// <summary>
	/// 暗黙キャスト演算子。
	/// </summary>
	/// <returns>透過的な Keys オブジェクト</returns>
	public static implicit operator Keys( CShortcutKeyConfig shortcutKeyConfig ) {
		// The argument must not be null: the field access dereferences it, so a null reference
		// throws NullReferenceException instead of giving Keys.None. The result is the stored
		// bits, modifiers included, so code can compare it directly with any other Keys value.
		return shortcutKeyConfig.keys;
	}

	/// <summary>
	/// 代入演算子の定義。
	/// </summary>
	/// <param name="value">代入したい Keys オブジェクト</param>
	public Keys Assign( Keys value ) {
		// C# cannot overload the assignment operator, so this method takes its place. It replaces
		// the field outright rather than OR-ing bits into it, so any earlier key or modifier is
		// dropped.
		this.keys = value;
		// Returns the argument rather than the previous value, so the call can sit inside a larger
		// expression the way an assignment would.
		return value;
	}

	/// <summary>
	/// オブジェクトを文字列化します。
	/// </summary>
	/// <returns>Keys オブジェクトの ToString メソッドの戻り値</returns>
	public override string ToString() {
		// Keys is a flags enumeration, so a combined value prints as comma-separated member names,
		// e.g. Keys.F5 | Keys.Shift prints both F5 and Shift. translate splits on exactly this
		// comma format, and WriteXml depends on this method's text.
		return keys.ToString();
	}
	#region IXmlSerializable メンバ

	/// <summary>
	/// Returning null is the expected answer for IXmlSerializable.GetSchema. The method is virtual
	/// so that a subclass can supply something else.
	/// </summary>
	public virtual System.Xml.Schema.XmlSchema GetSchema() {
		return null;
	}

	/// <summary>
	/// Expects the reader positioned on the element that wraps this value.
	/// ReadElementContentAsString reads its text and moves past the end tag, leaving the reader on
	/// the next node as XmlSerializer expects. Bad text does not throw here. Text whose key word is
	/// not in the table gives Keys.None even if it also names modifiers, while text holding only
	/// modifier words gives just those bits.
	/// </summary>
	public virtual void ReadXml( System.Xml.XmlReader reader ) {
		// Example: the content "A, Control" splits into "A" and " Control". Control sets the
		// Control bit, A is looked up as the key, and the field becomes Keys.A | Keys.Control.
		this.keys = CShortcutKeyConfig.translate( reader.ReadElementContentAsString() );
	}

	/// <summary>
	/// Writes only text content; XmlSerializer writes the enclosing start and end tags around
	/// IXmlSerializable content. Any key code is written without error. A key whose name has no
	/// entry in translate reads back as Keys.None, so a new key code needs a table entry before it
	/// can round-trip.
	/// </summary>
	public virtual void WriteXml( System.Xml.XmlWriter writer ) {
		writer.WriteString( this.keys.ToString() );
	}

	#endregion
    #region その他のメソッド
    #region ユーティリティ

    /// <summary>
    /// Alt or Ctrl or Shift キーとビットマスク釦名の文字列を渡すと合成したキーコードを返します。
    /// </summary>
    /// <param name="bAlt">Alt キーが押されているなら true</param>
    /// <param name="bCtrl">Ctrl キーが押されているなら true</param>
    /// <param name="bShift">Shift キーが押されているなら true</param>
    /// <param name="keyName">Keys の名前の文字列</param>
    /// <returns>合成された Keys オブジェクト</returns>
    public static Keys translate( bool bAlt, bool bCtrl, bool bShift, string keyName )
	{
		// Each flag maps to a suffix that already begins with a comma, so the pieces can be
		// appended straight after the key name with no separator logic.
		string strShift;
		string strCtrl;
		string strAlt;

		if( bAlt ) {
			strAlt = ", Alt";
		} else {
			strAlt = "";
		}
		if( bCtrl ) {
			strCtrl = ", Control";
		} else {
			strCtrl = "";
		}
		if( bShift ) {
			strShift = ", Shift";
		} else {
			strShift = "";
		}
		// Example: bAlt true, bCtrl false, bShift true and keyName "F5" build "F5, Shift, Alt",
		// which parses to Keys.F5 | Keys.Shift | Keys.Alt. The parser ORs the bits, so the order
		// of the modifier words does not matter. A null keyName concatenates as empty: with only
		// Alt set the text is ", Alt", which returns just Keys.Alt. With no flags set the text is
		// empty, which returns Keys.None. If keyName itself holds commas or modifier words, they
		// are parsed as well.
		return translate( keyName + strShift + strCtrl + strAlt );
	}

	/// <summary>
	/// Keys の名前を表す文字列を Keys 型のビットマスクに変換します。
	/// </summary>
	/// <param name="keyName">Keys の名前を表す文字列</param>
	/// <returns>文字列に対応する Keys オブジェクト</returns>
	public static Keys translate( string keyName ) {
		// Collects modifier bits while the pieces are scanned. The key code is OR-ed in only at
		// the final lookup.
		Keys iValue = Keys.None;
		// Holds the last piece that is not a modifier word. Null means no such piece was seen.
		string bufKeyName = null;

		// RemoveEmptyEntries drops only zero-length pieces, so "A,,Shift" still parses. A piece
		// made only of spaces is kept, however, and trims to an empty key name that matches
		// nothing. keyName must not be null, because Split is called on it directly.
		foreach( string keyNameParts in keyName.Split( ",".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries ) ) {
			// Modifier words use Equals, an ordinal case-sensitive test, so only exactly "Alt",
			// "Shift" and "Control" count. Lower-case "alt" or the short form "Ctrl" is taken as
			// the key name instead and, having no table entry, yields Keys.None. Repeating a
			// modifier is harmless because OR-ing the same bit twice changes nothing.
			if( keyNameParts.Trim().Equals( "Alt" ) ) { iValue |= Keys.Alt; continue; }
			if( keyNameParts.Trim().Equals( "Shift" ) ) { iValue |= Keys.Shift; continue; }
			if( keyNameParts.Trim().Equals( "Control" ) ) { iValue |= Keys.Control; continue; }
			// A later non-modifier piece overwrites an earlier one, so "A, B" is read as B alone.
			// At most one key code is ever combined with the modifiers.
			bufKeyName = keyNameParts.Trim();
		}
		// Also reached for an empty string or one made only of commas; those inputs return
		// Keys.None.
		if( bufKeyName == null ) {// Alt,Shift,Control のみの設定だった場合 
			// Debug.Print calls are compiled only into debug builds, so in a release build this
			// branch returns without any message.
			System.Diagnostics.Debug.Print( "Warn : no key" );
			return iValue;// 修飾キー部分のみの戻りになる
		}

        // From here on each comparison is ordinal and ignores case, and the first match returns.
        // Order matters only where two lines accept the same text. Most keys have a short alias, a
        // long alias and their own enumeration name. Back's enumeration name is Back, so "back",
        // "BS" and "Backspace" all give Keys.Back.
        if( string.Compare( bufKeyName, "backspace", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Back;
        if( string.Compare( bufKeyName, "bs", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Back;
		if( string.Compare( bufKeyName, Keys.Back.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Back;
        // The arrow characters have no upper or lower case forms, so they match only exactly. The
        // words "up" and the enumeration name "Up" match in any case.
        if( string.Compare( bufKeyName, "↑", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Up;
        if( string.Compare( bufKeyName, "up", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Up;
		if( string.Compare( bufKeyName, Keys.Up.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Up;
        if( string.Compare( bufKeyName, "↓", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Down;
		if( string.Compare( bufKeyName, "down", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Down;
		if( string.Compare( bufKeyName, Keys.Down.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Down;
        if( string.Compare( bufKeyName, "←", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Left;
		if( string.Compare( bufKeyName, "left", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Left;
		if( string.Compare( bufKeyName, Keys.Left.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Left;
        if( string.Compare( bufKeyName, "→", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Right;
		if( string.Compare( bufKeyName, "right", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Right;
		if( string.Compare( bufKeyName, Keys.Right.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Right;
		// Keys.Enter and Keys.Return share one numeric value. Returning Keys.Return for the
		// enumeration name below therefore yields the same bits as Keys.Enter does here.
		if( string.Compare( bufKeyName, "enter", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Enter;
		if( string.Compare( bufKeyName, "return", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Enter;
		if( string.Compare( bufKeyName, Keys.Return.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Return;
        // Insert accepts "ins", "insert" and its enumeration name; "insert" and "Insert" are the
        // same text ignoring case.
        if( string.Compare( bufKeyName, "ins", System.StringComparison.OrdinalIgnoreCase ) == 0 ) return iValue | Keys.Insert;
        if( string.Compare( bufKeyName, "insert", System.StringComparison.OrdinalIgnoreCase ) == 0 ) return iValue | Keys.Insert;
        if( string.Compare( bufKeyName, Keys.Insert.ToString(), System.StringComparison.OrdinalIgnoreCase ) == 0 ) return iValue | Keys.Insert;
        // Delete accepts "del", "delete" and its enumeration name.
        if( string.Compare( bufKeyName, "del", System.StringComparison.OrdinalIgnoreCase ) == 0 ) return iValue | Keys.Delete;
		if( string.Compare( bufKeyName, "delete", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Delete;
		if( string.Compare( bufKeyName, Keys.Delete.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Delete;
		if( string.Compare( bufKeyName, "home", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Home;
		if( string.Compare( bufKeyName, Keys.Home.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Home;
		// End is tested by its enumeration name first, then by the literal alias. Both ignore
		// case, so "END" and "end" each give Keys.End.
		if( string.Compare( bufKeyName, Keys.End.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.End;
		if( string.Compare( bufKeyName, "end", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.End;
		// In the enumeration, PageUp shares its value with Prior and PageDown with Next. The
		// literal aliases "pageup" and "pagedown" accept those words whichever name ToString picks
		// for these values.
		if( string.Compare( bufKeyName, "pageup", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.PageUp;
		if( string.Compare( bufKeyName, Keys.PageUp.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.PageUp;
		if( string.Compare( bufKeyName, Keys.PageDown.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.PageDown;
		if( string.Compare( bufKeyName, "pagedown", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.PageDown;
		// Escape accepts "escape", "esc" and its enumeration name.
		if( string.Compare( bufKeyName, "escape", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Escape;
		if( string.Compare( bufKeyName, "esc", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Escape;
		if( string.Compare( bufKeyName, Keys.Escape.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Escape;
		// Space accepts "space" and its enumeration name.
		if( string.Compare( bufKeyName, "space", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Space;
		if( string.Compare( bufKeyName, Keys.Space.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Space;
        // Tab accepts "tab" and its enumeration name.
        if( string.Compare( bufKeyName, "tab", System.StringComparison.OrdinalIgnoreCase ) == 0 ) return iValue | Keys.Tab;
        if( string.Compare(bufKeyName, Keys.Tab.ToString(), System.StringComparison.OrdinalIgnoreCase) == 0) return iValue | Keys.Tab;
        // PrintScreen shares its value with Snapshot in the enumeration. The literal "printscreen"
        // keeps that word working whichever name ToString gives.
        if ( string.Compare( bufKeyName, "printscreen", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.PrintScreen;
		if( string.Compare( bufKeyName, Keys.PrintScreen.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.PrintScreen;
		// The Keys member for the scroll lock key is named Scroll, so the longer word "scrolllock"
		// (three l's) is a separate alias that also yields Keys.Scroll.
		if( string.Compare( bufKeyName, "scrolllock", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Scroll;
		if( string.Compare( bufKeyName, "scroll", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Scroll;
		if( string.Compare( bufKeyName, Keys.Scroll.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Scroll;
		// Pause accepts its enumeration name or "pause".
		if( string.Compare( bufKeyName, Keys.Pause.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Pause;
		if( string.Compare( bufKeyName, "pause", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Pause;
		// Letters: a single letter matches in either case, e.g. "s" or "S" gives Keys.S. These are
		// whole-string equality tests, not prefix tests, so "d" never swallows "D0" or "Down".
		if( string.Compare( bufKeyName, "a", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.A;
		if( string.Compare( bufKeyName, Keys.A.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.A;
		if( string.Compare( bufKeyName, "b", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.B;
		if( string.Compare( bufKeyName, Keys.B.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.B;
		if( string.Compare( bufKeyName, "c", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.C;
		if( string.Compare( bufKeyName, Keys.C.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.C;
		if( string.Compare( bufKeyName, "d", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.D;
		if( string.Compare( bufKeyName, Keys.D.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.D;
		if( string.Compare( bufKeyName, "e", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.E;
		if( string.Compare( bufKeyName, Keys.E.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.E;
		if( string.Compare( bufKeyName, "f", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F;
		if( string.Compare( bufKeyName, Keys.F.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F;
		if( string.Compare( bufKeyName, "g", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.G;
		if( string.Compare( bufKeyName, Keys.G.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.G;
		if( string.Compare( bufKeyName, "h", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.H;
		if( string.Compare( bufKeyName, Keys.H.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.H;
		if( string.Compare( bufKeyName, "i", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.I;
		if( string.Compare( bufKeyName, Keys.I.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.I;
		if( string.Compare( bufKeyName, "j", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.J;
		if( string.Compare( bufKeyName, Keys.J.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.J;
		if( string.Compare( bufKeyName, "k", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.K;
		if( string.Compare( bufKeyName, Keys.K.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.K;
		if( string.Compare( bufKeyName, "l", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.L;
		if( string.Compare( bufKeyName, Keys.L.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.L;
		if( string.Compare( bufKeyName, "m", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.M;
		if( string.Compare( bufKeyName, Keys.M.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.M;
		if( string.Compare( bufKeyName, "n", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.N;
		if( string.Compare( bufKeyName, Keys.N.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.N;
		if( string.Compare( bufKeyName, "o", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.O;
		if( string.Compare( bufKeyName, Keys.O.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.O;
		if( string.Compare( bufKeyName, "p", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.P;
		if( string.Compare( bufKeyName, Keys.P.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.P;
		if( string.Compare( bufKeyName, "q", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Q;
		if( string.Compare( bufKeyName, Keys.Q.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Q;
		if( string.Compare( bufKeyName, "r", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.R;
		if( string.Compare( bufKeyName, Keys.R.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.R;
		if( string.Compare( bufKeyName, "s", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.S;
		if( string.Compare( bufKeyName, Keys.S.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.S;
		if( string.Compare( bufKeyName, "t", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.T;
		if( string.Compare( bufKeyName, Keys.T.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.T;
		if( string.Compare( bufKeyName, "u", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.U;
		if( string.Compare( bufKeyName, Keys.U.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.U;
		if( string.Compare( bufKeyName, "v", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.V;
		if( string.Compare( bufKeyName, Keys.V.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.V;
		if( string.Compare( bufKeyName, "w", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.W;
		if( string.Compare( bufKeyName, Keys.W.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.W;
		if( string.Compare( bufKeyName, "x", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.X;
		if( string.Compare( bufKeyName, Keys.X.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.X;
		if( string.Compare( bufKeyName, "y", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Y;
		if( string.Compare( bufKeyName, Keys.Y.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Y;
		if( string.Compare( bufKeyName, "z", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Z;
		if( string.Compare( bufKeyName, Keys.Z.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Z;
		// Top-row digits accept the bare digit or the enumeration name, e.g. "5", "D5" or "d5" all
		// give Keys.D5. Numeric keypad digits are a separate group further down and use num or
		// numpad prefixes.
		if( string.Compare( bufKeyName, "0", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.D0;
		if( string.Compare( bufKeyName, Keys.D0.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.D0;
		if( string.Compare( bufKeyName, "1", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.D1;
		if( string.Compare( bufKeyName, Keys.D1.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.D1;
		if( string.Compare( bufKeyName, "2", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.D2;
		if( string.Compare( bufKeyName, Keys.D2.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.D2;
		if( string.Compare( bufKeyName, "3", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.D3;
		if( string.Compare( bufKeyName, Keys.D3.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.D3;
		if( string.Compare( bufKeyName, "4", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.D4;
		if( string.Compare( bufKeyName, Keys.D4.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.D4;
		if( string.Compare( bufKeyName, "5", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.D5;
		if( string.Compare( bufKeyName, Keys.D5.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.D5;
		if( string.Compare( bufKeyName, "6", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.D6;
		if( string.Compare( bufKeyName, Keys.D6.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.D6;
		if( string.Compare( bufKeyName, "7", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.D7;
		if( string.Compare( bufKeyName, Keys.D7.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.D7;
		if( string.Compare( bufKeyName, "8", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.D8;
		if( string.Compare( bufKeyName, Keys.D8.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.D8;
		if( string.Compare( bufKeyName, "9", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.D9;
		if( string.Compare( bufKeyName, Keys.D9.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.D9;
		// Function keys F1 to F24 each accept "fN", "functionN" and the enumeration name. "f1" and
		// the name F1 are the same text ignoring case. "f1" cannot match "f10" because each test
		// compares the whole string.
		if( string.Compare( bufKeyName, "f1", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F1;
		if( string.Compare( bufKeyName, "function1", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F1;
		if( string.Compare( bufKeyName, Keys.F1.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F1;
		if( string.Compare( bufKeyName, "f2", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F2;
		if( string.Compare( bufKeyName, "function2", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F2;
		if( string.Compare( bufKeyName, Keys.F2.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F2;
		if( string.Compare( bufKeyName, "f3", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F3;
		if( string.Compare( bufKeyName, "function3", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F3;
		if( string.Compare( bufKeyName, Keys.F3.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F3;
		if( string.Compare( bufKeyName, "f4", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F4;
		if( string.Compare( bufKeyName, "function4", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F4;
		if( string.Compare( bufKeyName, Keys.F4.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F4;
		if( string.Compare( bufKeyName, "f5", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F5;
		if( string.Compare( bufKeyName, "function5", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F5;
		if( string.Compare( bufKeyName, Keys.F5.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F5;
		if( string.Compare( bufKeyName, "f6", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F6;
		if( string.Compare( bufKeyName, "function6", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F6;
		if( string.Compare( bufKeyName, Keys.F6.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F6;
		if( string.Compare( bufKeyName, "f7", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F7;
		if( string.Compare( bufKeyName, "function7", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F7;
		if( string.Compare( bufKeyName, Keys.F7.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F7;
		if( string.Compare( bufKeyName, "f8", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F8;
		if( string.Compare( bufKeyName, "function8", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F8;
		if( string.Compare( bufKeyName, Keys.F8.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F8;
		if( string.Compare( bufKeyName, "f9", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F9;
		if( string.Compare( bufKeyName, "function9", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F9;
		if( string.Compare( bufKeyName, Keys.F9.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F9;
		if( string.Compare( bufKeyName, "f10", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F10;
		if( string.Compare( bufKeyName, "function10", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F10;
		if( string.Compare( bufKeyName, Keys.F10.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F10;
		if( string.Compare( bufKeyName, "f11", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F11;
		if( string.Compare( bufKeyName, "function11", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F11;
		if( string.Compare( bufKeyName, Keys.F11.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F11;
		if( string.Compare( bufKeyName, "f12", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F12;
		if( string.Compare( bufKeyName, "function12", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F12;
		if( string.Compare( bufKeyName, Keys.F12.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F12;
		if( string.Compare( bufKeyName, "f13", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F13;
		if( string.Compare( bufKeyName, "function13", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F13;
		if( string.Compare( bufKeyName, Keys.F13.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F13;
		if( string.Compare( bufKeyName, "f14", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F14;
		if( string.Compare( bufKeyName, "function14", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F14;
		if( string.Compare( bufKeyName, Keys.F14.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F14;
		if( string.Compare( bufKeyName, "f15", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F15;
		if( string.Compare( bufKeyName, "function15", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F15;
		if( string.Compare( bufKeyName, Keys.F15.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F15;
		if( string.Compare( bufKeyName, "f16", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F16;
		if( string.Compare( bufKeyName, "function16", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F16;
		if( string.Compare( bufKeyName, Keys.F16.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F16;
		if( string.Compare( bufKeyName, "f17", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F17;
		if( string.Compare( bufKeyName, "function17", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F17;
		if( string.Compare( bufKeyName, Keys.F17.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F17;
		if( string.Compare( bufKeyName, "f18", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F18;
		if( string.Compare( bufKeyName, "function18", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F18;
		if( string.Compare( bufKeyName, Keys.F18.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F18;
		if( string.Compare( bufKeyName, "f19", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F19;
		if( string.Compare( bufKeyName, "function19", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F19;
		if( string.Compare( bufKeyName, Keys.F19.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F19;
		if( string.Compare( bufKeyName, "f20", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F20;
		if( string.Compare( bufKeyName, "function20", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F20;
		if( string.Compare( bufKeyName, Keys.F20.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F20;
		if( string.Compare( bufKeyName, "f21", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F21;
		if( string.Compare( bufKeyName, "function21", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F21;
		if( string.Compare( bufKeyName, Keys.F21.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F21;
		if( string.Compare( bufKeyName, "f22", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F22;
		if( string.Compare( bufKeyName, "function22", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F22;
		if( string.Compare( bufKeyName, Keys.F22.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F22;
		if( string.Compare( bufKeyName, "f23", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F23;
		if( string.Compare( bufKeyName, "function23", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F23;
		if( string.Compare( bufKeyName, Keys.F23.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F23;
		if( string.Compare( bufKeyName, "f24", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F24;
		if( string.Compare( bufKeyName, "function24", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F24;
		if( string.Compare( bufKeyName, Keys.F24.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.F24;
		// NumLock accepts "numlock" and its enumeration name.
		if( string.Compare( bufKeyName, "numlock", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.NumLock;
		if( string.Compare( bufKeyName, Keys.NumLock.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.NumLock;
		// Keypad operators accept the enumeration name, the lower-case word, and a num or numpad
		// prefix followed by the symbol, e.g. "num." or "NumPad." for Decimal. A symbol on its
		// own, such as "-" or "*", has no entry and gives Keys.None.
		if( string.Compare( bufKeyName, Keys.Decimal.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Decimal;
		if( string.Compare( bufKeyName, "decimal", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Decimal;
		if( string.Compare( bufKeyName, "num.", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Decimal;
		if( string.Compare( bufKeyName, "numpad.", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Decimal;
		// Subtract also accepts "num-" and "numpad-".
		if( string.Compare( bufKeyName, Keys.Subtract.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Subtract;
		if( string.Compare( bufKeyName, "subtract", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Subtract;
		if( string.Compare( bufKeyName, "num-", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Subtract;
		if( string.Compare( bufKeyName, "numpad-", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Subtract;
		// Divide also accepts "num/" and "numpad/".
		if( string.Compare( bufKeyName, Keys.Divide.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Divide;
		if( string.Compare( bufKeyName, "divide", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Divide;
		if( string.Compare( bufKeyName, "num/", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Divide;
		if( string.Compare( bufKeyName, "numpad/", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Divide;
		// Multiply also accepts "num*" and "numpad*". The table has no line for the keypad Add
		// key, so "Add" falls through to Keys.None.
		if( string.Compare( bufKeyName, Keys.Multiply.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Multiply;
		if( string.Compare( bufKeyName, "multiply", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Multiply;
		if( string.Compare( bufKeyName, "num*", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Multiply;
		if( string.Compare( bufKeyName, "numpad*", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.Multiply;
		// Keypad digits accept "numN", "numpadN" or the enumeration name NumPadN. "numpad0" and
		// "NumPad0" are the same text ignoring case, so those two tests accept the same input.
		if( string.Compare( bufKeyName, "num0", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.NumPad0;
		if( string.Compare( bufKeyName, "numpad0", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.NumPad0;
		if( string.Compare( bufKeyName, Keys.NumPad0.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.NumPad0;
		if( string.Compare( bufKeyName, "num1", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.NumPad1;
		if( string.Compare( bufKeyName, "numpad1", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.NumPad1;
		if( string.Compare( bufKeyName, Keys.NumPad1.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.NumPad1;
		if( string.Compare( bufKeyName, "num2", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.NumPad2;
		if( string.Compare( bufKeyName, "numpad2", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.NumPad2;
		if( string.Compare( bufKeyName, Keys.NumPad2.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.NumPad2;
		if( string.Compare( bufKeyName, "num3", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.NumPad3;
		if( string.Compare( bufKeyName, "numpad3", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.NumPad3;
		if( string.Compare( bufKeyName, Keys.NumPad3.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.NumPad3;
		if( string.Compare( bufKeyName, "num4", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.NumPad4;
		if( string.Compare( bufKeyName, "numpad4", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.NumPad4;
		if( string.Compare( bufKeyName, Keys.NumPad4.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.NumPad4;
		if( string.Compare( bufKeyName, "num5", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.NumPad5;
		if( string.Compare( bufKeyName, "numpad5", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.NumPad5;
		if( string.Compare( bufKeyName, Keys.NumPad5.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.NumPad5;
		if( string.Compare( bufKeyName, "num6", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.NumPad6;
		if( string.Compare( bufKeyName, "numpad6", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.NumPad6;
		if( string.Compare( bufKeyName, Keys.NumPad6.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.NumPad6;
		if( string.Compare( bufKeyName, "num7", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.NumPad7;
		if( string.Compare( bufKeyName, "numpad7", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.NumPad7;
		if( string.Compare( bufKeyName, Keys.NumPad7.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.NumPad7;
		if( string.Compare( bufKeyName, "num8", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.NumPad8;
		if( string.Compare( bufKeyName, "numpad8", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.NumPad8;
		if( string.Compare( bufKeyName, Keys.NumPad8.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.NumPad8;
		if( string.Compare( bufKeyName, "num9", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.NumPad9;
		if( string.Compare( bufKeyName, "numpad9", System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.NumPad9;
		if( string.Compare( bufKeyName, Keys.NumPad9.ToString(), System.StringComparison.OrdinalIgnoreCase )==0 ) return iValue | Keys.NumPad9;

		// Reached when the key word matches no line. The result is Keys.None, not the modifiers
		// collected so far, so "Control, Ctrl" and "Shift, OemMinus" both give Keys.None. Callers
		// cannot tell this result from an intentionally empty setting, and ReadXml stores it
		// without complaint.
		return Keys.None;
	}
    #endregion
    #endregion

}
