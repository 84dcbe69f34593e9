/*
 * Field attribute holding a function name, a display label and optional arguments. Several may
 * stack on one field, and the properties are only assigned in the constructor.
 */
using System;
using UnityEngine;

//=========================================================
[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
public sealed class ButtonAttribute : PropertyAttribute
{
	public string Function { get; private set; }
	public string Name { get; private set; }
	public object[] Parameters { get; private set; }

	public ButtonAttribute(string function, string name, params object[] parameters)
	{
		Function = function;
		Name = name;
		Parameters = parameters;
	}
}
