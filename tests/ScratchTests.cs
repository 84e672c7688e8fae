using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ScratchTests
{
	[Fact]
	public void Explore()
	{
		InProcess.Start();
		var sw = new StringWriter();
		GameManager.Instance.PlayMode = ePlayMode.playmode_practice;
		EngineHost.LogLines.Clear();
		Application.LoadLevel("track_1");
		for (int i = 0; i < 20; i++) { EngineHost.RunSeconds(1); sw.WriteLine(i + " " + (GameController.GetInstance() != null ? GameController.GetInstance().GameCurrentState.ToString() : "-")); }
		Commands.Show(sw);
		File.WriteAllText("/tmp/rules-scratch/out.txt", sw.ToString() + "\n----\n" + string.Join("\n", EngineHost.LogLines));
	}
}
