// Small working replacement for the CCText text component: it keeps its text; Host.Look prints it.
using UnityEngine;

public class CCText : Component
{
	public string Text { get; set; }
}
