/*
 * Keeps a static registry of A/B tests, each holding a default variant, a variant picked for this
 * user, a state and a notified flag. RegisterTest adds a test once per name. SetTestState changes
 * a test's state and signals subscribers of OnUpdateStateAsObservable. GetStringProperty returns
 * the user variant only while the test is Active. Tests in the Error state are listed by
 * GetErrorTestToNotify until SetNotified marks them. Save and Restore move the whole list through
 * PlayerPrefsSerializer, and calling Restore before RegisterTest keeps the variant picked in an
 * earlier run.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

/// <summary>
/// ABテストのエレメントを持つ基本のクラス
/// </summary>
public static class ABTest
{
    /// <summary>
    /// GetTestState returns None only for an unregistered name, and new tests start as NotActive.
    /// </summary>
    public enum ABTestState
    {
        None = 0,
        Active = 1,
        NotActive = -1,
        Error = 2,
    }

    [System.Serializable] public class ABTestElement
    {
        /// <summary>
        /// ErrorDialogKey fills this with TestName, so a test named "tutorial" gives
        /// "tutorial_ErrorDialogShown".
        /// </summary>
        private static readonly string ErrordialogShown = "{0}_ErrorDialogShown";
        public string TestName;
        public string UserPeoperty;
        public string DefaultPeoperty;
        public ABTestState TestState;
        public bool IsNotified;
        
        public ABTestElement()
        {
        }

        /// <summary>
        /// DefaultPeoperty is entry 0, and UserPeoperty is whatever propertyList.Random() returns,
        /// fixed from then on. An empty list makes First() throw InvalidOperationException.
        /// </summary>
        public ABTestElement(string testName, IList<string> propertyList)
        {
            TestName = testName;	
            UserPeoperty = propertyList.Random();
            DefaultPeoperty = propertyList.First();
            TestState = ABTestState.NotActive;
        }
	
        public string ErrorDialogKey()
        {
            return string.Format(ErrordialogShown, TestName);
        }
	
        /// <summary>
        /// This overloads object.Equals rather than overriding it, so List lookups and == still
        /// compare references. A null argument throws NullReferenceException.
        /// </summary>
        public bool Equals(ABTestElement obj)
        {
            return TestName == obj.TestName;
        }

        public override string ToString()
        {
            return string.Format("TestName: {0}, UserPeoperty: {1}, DefaultPeoperty: {2}, TestState: {3}, IsNotified: {4}", TestName, UserPeoperty, DefaultPeoperty, TestState, IsNotified);
        }
    }
    
    [System.Serializable] public class Memento
    {
        public static readonly string SaveKey = "ABTest.Memento";
        
        public List<ABTestElement> AbTestElementList;
    }

	/// <summary>
	/// The list is searched linearly by TestName, and Restore may replace this instance with the
	/// deserialized list.
	/// </summary>
	private static List<ABTestElement> abTestElementList = new List<ABTestElement>();

	private static readonly string MessageTestNotResigtered = "testName not Registered.";
	
	private static readonly string MessageTestAlreadyResigtered = "testName already Registered.";
	
	/// <summary>
	/// Emits only Unit, so subscribers must re-read the states they care about.
	/// </summary>
	private static readonly Subject<Unit> updateStateAsObservable = new Subject<Unit>();
	
	
	/// <summary>
	/// 各テストケースを登録します。
	/// 同じ登録名のテストが既に登録されている場合は何もしません。
	/// </summary>
	/// <param name="testName">Test name.</param>
	public static void RegisterTest(string testName, IList<string> propertyList) 
	{
		// A second registration keeps the first element, including its already chosen UserPeoperty
		// and state.
		if (HasTest(testName))
		{
			return;
		}
		abTestElementList.Add(new ABTestElement(testName, propertyList));
	}
	
	public static void SetTestState(string testName, ABTestState testState)
	{
		var element = FindElementByName(testName);
		if (element == null)
		{
			return;
		}
		// Notifies only on a real change, so setting the same state again fires nothing.
		if (element.TestState != testState)
		{
			element.TestState = testState;	
			updateStateAsObservable.OnNext(Unit.Default);
		}
	}
	
	public static ABTestState GetTestState(string testName)
	{
		var elem = abTestElementList.FirstOrDefault((element)=> element.TestName == testName);
		return (elem == null ? ABTestState.None : elem.TestState);
	}

	/// <summary>
	/// ABテストの文字列プロパティを返します。
	/// </summary>
	/// <returns>The test progress string property.</returns>
	/// <param name="testName">Test name.</param>
	public static string GetStringProperty(string testName)
	{
		var element = FindElementByName(testName);
		if (element == null)
		{
			return null;
		}
		// Every state other than Active, Error included, falls back to the default. With
		// properties ["A", "B"] and a user pick of "B", NotActive gives "A" and Active gives "B".
		return (element.TestState == ABTestState.Active) ? element.UserPeoperty : element.DefaultPeoperty;
	}
	
	public static string GetDefaultStringProperty(string testName)
	{
		var element = FindElementByName(testName);
		return element == null ? null : element.DefaultPeoperty;
	}
	
	public static string GetUserStringProperty(string testName)
	{
		var element = FindElementByName(testName);
		return element == null ? null : element.UserPeoperty;
	}
	
	public static List<string> GetErrorTestToNotify()
	{
		// Returns null for an empty registry but an empty list when tests exist and none qualify,
		// so callers must handle both.
		if (abTestElementList.Count == 0)
		{
			return null;
		}
		return abTestElementList.Where(element => element.TestState == ABTestState.Error)
			.Where(element => element.IsNotified == false)
			.Select(element => element.TestName)
			.ToList();
	}

	public static void SetNotified(string testName)
	{
		if (!HasTest(testName))
		{
			return;
		}
		var element = FindElementByName(testName);
		// Once set, the test drops out of GetErrorTestToNotify, and nothing here clears the flag.
		element.IsNotified = true;
	}
	
	/// <summary>
	/// ABテストのケースが登録されているかを返します。 
	/// </summary>
	/// <returns><c>true</c>, if test was registed, <c>false</c> otherwise.</returns>
	/// <param name="testName">Test name.</param>
	public static bool HasTest(string testName)
	{
		if (abTestElementList.Count == 0)
		{
			return false;
		}
		return abTestElementList.Any(element => element.TestName == testName);
	}
	
	public static IObservable<Unit> OnUpdateStateAsObservable()
	{
		return updateStateAsObservable;
	}

	/// <summary>
	/// Finds the ABTestElement by name.   ABTestで使うdataを返します
	/// </summary>
	/// <returns>The element by name.</returns>
	/// <param name="testName">Test name.</param>
	private static ABTestElement FindElementByName(string testName)
	{
		if (!HasTest(testName))
		{
			return null;
		}
		return abTestElementList.FirstOrDefault((element) => element.TestName == testName);
	}
	
	//解析用（デバッグ機能を仕込む等に使う）-------------------------------
	[Conditional("UNITY_EDITOR")]
	public static void RegisterTest(ABTestElement element) 
	{
		// [Conditional] strips calls to these editor helpers, arguments included, unless
		// UNITY_EDITOR is defined. This overload adds the element as given, with its state and
		// variant.
		if (HasTest(element.TestName))
		{
			return;
		}
		abTestElementList.Add(element);
	}

	[Conditional("UNITY_EDITOR")]
	public static void ClearList() 
	{
		// Clears memory only. The saved key stays, so a later Restore brings the tests back.
		abTestElementList.Clear();
	}
	
	[Conditional("UNITY_EDITOR")]
	public static void Clear() 
	{
		abTestElementList.Clear();
		// Also deletes the saved copy, so a later Restore finds nothing.
		PlayerPrefs.DeleteKey(Memento.SaveKey);
	}
	
	
	public static void Save() 
	{
		PlayerPrefsSerializer.SetData(Memento.SaveKey, new Memento(){AbTestElementList = abTestElementList});
	}
	
	public static void Restore() 
	{
		var restoreData = PlayerPrefsSerializer.GetData<Memento>(Memento.SaveKey);
		if (restoreData != null)
		{
			// Replaces the list outright, so tests registered before Restore are dropped. A
			// missing save leaves the current list untouched.
			abTestElementList = restoreData.AbTestElementList;
		}
	}
	
}  //class AbTest
