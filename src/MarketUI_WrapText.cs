/*
 * Breaks text into lines for a bitmap font. Split cuts the text into words at spaces and newlines,
 * and each word's width is the sum of the font's VSs z values for its characters times scale.
 * Words are then packed greedily, using width[n] as the limit for line n and reusing the last
 * entry for every later line.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class MarketUI_WrapText {
	static float GetCharWidth(char c, ref Font font) {
		
		int index = -1;
		
		// A linear search through the IDs array. A character that is not found counts as zero
		// width.
		for(int i = 0, len = font.IDs.Length; i < len; ++i)
		{
			if(font.IDs[i] == c)
			{
				index = i;
				break;
			}
		}
		
		if(index < 0)
		{
			return 0;
		}
		
		return font.VSs[index].z;
	}
	
	static List<string> Split(string text) {
		List<string> lines = new List<string>();
		StringBuilder stringBuilder = new StringBuilder();
			
		for(int currentChar = 0, len = text.Length; currentChar < len; currentChar++)
		{
			
			char testChar = text[currentChar];
		
			if(testChar == '\n')
			{
				lines.Add(stringBuilder.ToString());
				stringBuilder = new StringBuilder();
				// A newline first closes the current word, then adds a "\n" marker, so "a b\nc"
				// splits into "a", "b", "\n", "c". Consecutive spaces produce empty pieces.
				lines.Add("\n");
				continue;
			}
			
			if(testChar == ' ')
			{
				lines.Add(stringBuilder.ToString());
				stringBuilder = new StringBuilder();
				continue;
			}
	
			stringBuilder.Append(testChar);
		}
		
		if(stringBuilder.ToString() != string.Empty)
			lines.Add(stringBuilder.ToString());
		
		return lines;
	}
	
	public static void Wrap(string text, float[] width, float scale, Font font, out List<string> lines) {
		lines = new List<string>();	
		
		List<string> pieces = Split(text);
		List<float> pieceWidths = new List<float>(pieces.Count);
		
		for(int i = 0; i < pieces.Count; i++)
		{
			if(pieces[i] == "\n") {
				// -1 marks a newline so the packing loop can tell it apart from a real word.
				pieceWidths.Add(-1.0f);
				continue;
			}
			
			float pieceWidth = 0;
			for(int j = 0; j < pieces[i].Length; j++)
			{
				pieceWidth += GetCharWidth(pieces[i][j], ref font) * scale;
			}
			pieceWidths.Add (pieceWidth);
		}
			
		string currentText = string.Empty;
		float currentWidth = 0;
		// The width of 'A' serves as the width of the space added after each word.
		float spaceWidth = GetCharWidth('A', ref font) * scale;
		for(int i = 0; i < pieces.Count; i++)
		{
			// A piece is taken when it fits, when the line is still empty (so an overlong word
			// gets a line to itself), or when it is a newline. With width {5, 8}, the first line
			// is limited to 5 and all later lines to 8.
			if((pieceWidths[i] + currentWidth) <= width[Mathf.Min(lines.Count, width.Length - 1)] || currentWidth == 0 || pieceWidths[i] < 0) {
				if (pieceWidths [i] > -1) {
					if (i < pieces.Count) {
						currentText += pieces[i] + ' ';
					}
					else
						currentText += pieces[i];
					currentWidth += pieceWidths [i] + spaceWidth;
				} else {
					// Filling the width makes the next word overflow, which forces a line break.
					currentWidth = width[Mathf.Min(lines.Count, width.Length - 1)];
				}
				continue;
			}
			if(currentText[currentText.Length - 1] == ' ') {
				currentText = currentText.Remove(currentText.Length - 1);
			}
			
			lines.Add(currentText);
			currentText = string.Empty;
			currentWidth = 0;
			// Stepping back one index makes the word that did not fit start the new line.
			--i;
		}
		
		if(currentText != string.Empty) {
			if(currentText[currentText.Length - 1] == ' ') {
				currentText = currentText.Remove(currentText.Length - 1);
			}
			lines.Add(currentText);
		}
	}
}
