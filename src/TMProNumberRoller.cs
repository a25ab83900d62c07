/*
 * Shows a number as text on the TextMeshPro component of the same object, with digits grouped by
 * thin spaces.
 */
using ValleRia.Games;
using TMPro;
using UnityEngine;

public class TMProNumberRoller : MonoBehaviour, INumericDisplay {
	private double m_lastValue;

	public double Value {
		get { return m_lastValue; }
		set {
			m_lastValue = value;
			Textfield.text = TransformValue(m_lastValue);
		}
	}

	private string TransformValue(double _value) {
		// The cast truncates, so 12.9 shows as 12.
		return ViewUtils.FormatBigNumber((int)_value);
	}

	public TextMeshPro Textfield {
		get { return GetComponent<TextMeshPro>(); }
	}
}
