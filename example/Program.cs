using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The host, playing the engine's part: starts in the Menu scene and runs the commands read from
/// standard input, one a line, each for at least one frame.
/// </summary>
public static class Program {
	public static void Main() {
		Scenes.Register();
		Engine.Load("Menu");
		Engine.Frame();
		string line;
		while ((line = Console.ReadLine()) != null) Exec(line);
	}

	public static void Exec(string line) {
		var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return;
		float Arg(int i) => float.Parse(a[i], CultureInfo.InvariantCulture);
		switch (a[0]) {
			case "click": Engine.Click(a[1], a.Length > 2 ? int.Parse(a[2]) : 1); break;
			case "down": case "drag": case "up": Engine.Pointer(a[1], a[0], a.Length > 3 ? new Vector2(Arg(2), Arg(3)) : default); break;
			case "key": case "hold":
				var key = Enum.Parse<KeyCode>(a[1]);
				Input.Set(key, true);
				if (a[0] == "key") Engine.Frame(); else Engine.Run(Arg(2));
				Input.Set(key, false);
				break;
			case "wait": Engine.Run(Arg(1)); return;
			case "screen": Console.Write(Engine.Screen()); break;
			default: Console.WriteLine("commands: click NAME [N], down NAME [X Y], drag NAME X Y, up NAME, key K, hold K SECONDS, wait SECONDS, screen"); break;
		}
		Engine.Frame();
	}
}
