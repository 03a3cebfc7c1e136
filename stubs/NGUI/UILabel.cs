// Stand-in for NGUI's UILabel: a text widget. It keeps its text, font size, spacing and overflow
// rule; its natural size is measured from the text (colour markup left out) at the font size.
using System.Text.RegularExpressions;
using UnityEngine;

public class UILabel : UIWidget
{
	/// <summary>What the label does when its text does not fit its size.</summary>
	public enum Overflow { ShrinkContent, ResizeFreely, ResizeHeight }

	/// <summary>The number of the text table entry this label shows; -1 when it has none.</summary>
	public int TextNubmer = -1;

	public int fontSize = 20;
	public int spacingX;
	public int spacingY;

	string m_text = "";
	Overflow m_overflow = Overflow.ShrinkContent;

	static readonly Regex s_markup = new Regex(@"\[([0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-|/?[bisuc]|/?su[bp]|/?url(=[^\]]*)?)\]");

	public string text
	{
		get { return m_text; }
		set
		{
			m_text = value ?? "";
			MarkAsChanged();
		}
	}

	public Overflow overflowMethod
	{
		get { return m_overflow; }
		set
		{
			m_overflow = value;
			MarkAsChanged();
		}
	}

	/// <summary>A label that sizes itself to its text follows the new text.</summary>
	public override void MarkAsChanged()
	{
		if (m_overflow == Overflow.ResizeFreely) AssumeNaturalSize();
		else if (m_overflow == Overflow.ResizeHeight) height = Measure().y;
	}

	/// <summary>Sets the label's size to the size of its printed text.</summary>
	public void AssumeNaturalSize()
	{
		Size size = Measure();
		width = size.x;
		height = size.y;
	}

	/// <summary>The printed text's size: a wide (CJK) character takes the font size, any other half of
	/// it, plus the spacing; each line takes the font size plus the line spacing.</summary>
	Size Measure()
	{
		string[] lines = s_markup.Replace(m_text, "").Split('\n');
		float widest = 0f;
		foreach (string line in lines)
		{
			float w = 0f;
			foreach (char c in line) w += (c >= '\u2E80' ? fontSize : fontSize * 0.5f) + spacingX;
			if (line.Length > 0) w -= spacingX;
			widest = Mathf.Max(widest, w);
		}
		int h = lines.Length * fontSize + (lines.Length - 1) * spacingY;
		return new Size(Mathf.CeilToInt(widest), h);
	}

	struct Size
	{
		public int x, y;
		public Size(int x, int y) { this.x = x; this.y = y; }
	}
}
