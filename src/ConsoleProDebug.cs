using UnityEngine;

public static class ConsoleProDebug
{
	public static void Clear()
	{
	}

	/// Log to a specific filter
	public static void LogToFilter( string inLog, string inFilterName )
	{
		Debug.Log( inLog + "\nCPAPI:{\"cmd\":\"Filter\" \"name\":\"" + inFilterName + "\"}" );
	}

	/// Display a watch expression
	public static void Watch( string inName, string inValue )
	{
		Debug.Log( inName + " : " + inValue + "\nCPAPI:{\"cmd\":\"Watch\" \"name\":\"" + inName + "\"}" );
	}

	/// Search for text in the console
	public static void Search( string inText )
	{
		Debug.Log( "\nCPAPI:{\"cmd\":\"Search\" \"text\":\"" + inText + "\"}" );
	}
}
