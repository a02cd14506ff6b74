/*
 * Owns every GUI state of one NGUI root: AddGuiState builds a state under the root and keeps it by
 * id, Goto hides the current state and shows another, and a small component on the root calls the
 * current state's Update once a frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiManager
{
	public UIPanel                      panelRoot;

	public GuiStateHome                 stateHome;
	public GuiStateGame                 stateGame;
	public GuiStateEnd                  stateEnd;
	public GuiStateSettings             stateSettings;
	public GuiStateCustomiseColors      stateCustColors;
	public GuiStateCustomiseCharacters  stateCustCharacters;

	public GuiStateBase                 stateCurrent;

	/// <summary>
	/// Ids of the states left with doStorePrevious set, oldest first; GoBack takes the last one.
	/// </summary>
	public List<string>                 previousStateId = new List<string>();
	/// <summary>
	/// Id of the state shown before the current one (its own id after RefreshScreen).
	/// </summary>
	public string                       lastStateId = string.Empty;

	private Dictionary<string, GuiStateBase> states = new Dictionary<string, GuiStateBase>();

	public GuiManager(string name, string layerName)
	{
		panelRoot = NGUI_Helper.CreateUI(true, layerName);
		panelRoot.gameObject.name = name;

		GuiManagerUpdater updater = panelRoot.gameObject.AddComponent<GuiManagerUpdater>();
		updater.guiManager = this;
	}

	public GuiStateBase AddGuiState(GuiStateBase state)
	{
		GameObject go = new GameObject(state.id);
		go.transform.parent = panelRoot.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;

		state.SetupManager(this, go);
		state.Init();

		// Every state waits hidden until Goto shows it.
		go.SetActive(false);

		states[state.id] = state;

		return state;
	}

	public void Goto(string id, bool doStorePrevious = true)
	{
		if (stateCurrent != null)
		{
			stateCurrent.Exit();
			stateCurrent.gameObject.SetActive(false);

			lastStateId = stateCurrent.id;
			if (doStorePrevious)
			{
				previousStateId.Add(stateCurrent.id);
			}
		}

		stateCurrent = states[id];
		stateCurrent.gameObject.SetActive(true);
		stateCurrent.panel.alpha = 1f;
		stateCurrent.Enter();
	}

	public void GoBack()
	{
		string id = previousStateId[previousStateId.Count - 1];
		previousStateId.RemoveAt(previousStateId.Count - 1);

		Goto(id, false);
	}

	/// <summary>
	/// Runs the current state's Exit and Enter again, so it picks up changed settings; the state
	/// counts as coming from itself.
	/// </summary>
	public void RefreshScreen()
	{
		lastStateId = stateCurrent.id;

		stateCurrent.Exit();
		stateCurrent.Enter();
	}
}

/// <summary>
/// Sits on the GUI root and gives the current state its Update once a frame.
/// </summary>
public class GuiManagerUpdater : MonoBehaviour
{
	public GuiManager guiManager;

	void Update()
	{
		if (guiManager.stateCurrent != null)
		{
			guiManager.stateCurrent.Update();
		}
	}
}
