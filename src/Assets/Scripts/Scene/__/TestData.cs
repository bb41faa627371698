/*
 * When Return is pressed, loads the text resource XmlData/<input label> and parses it as XML. It
 * checks the separator syntax of the text in every grandchild element, picking a checker by which
 * separators the text contains. Text that is empty or does not end in ';' or ',' is skipped. Each
 * failure logs the offending character index, the 1-based position of the parent child element and
 * the element's name.
 */
using UnityEngine;
using System.Xml;

public class TestData : MonoBehaviour {
	public UIInput fileName_;
	// Use this for initialization
	public void Start () {
		
	}

	/// <summary>
	/// Accepts only digits, dots and commas, and the text must end with a comma: "1,2.5," passes,
	/// while "1;2," logs index 1.
	/// </summary>
	private bool test1(string str)
	{
		int len = str.Length;
		if (len == 0 || str [len - 1] != ',')
			return false;
		for (int i=0; i<len; ++i) {
			if ((str [i] >= '0' && str [i] <= '9') || str[i] == ',' || str[i] == '.')
				continue;
			else{
				UtilManager.Log("error from " + i);
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// ':' and ';' must alternate, starting with ':', and the text must end with ';'. "1:2;3:4;"
	/// passes; "1:2:3;" fails at index 3. Fields may be empty, so ":;" passes.
	/// </summary>
	private bool test2(string str)
	{
		char wait = ':';
		int len = str.Length;
		if (len == 0 || str [len - 1] != ';')
			return false;
		for (int i=0; i<len; ++i) {
			if ((str [i] >= '0' && str [i] <= '9') || str [i] == '.')
				continue;
			else if (str [i] == ':') {
				if(wait == ':'){
					wait = ';';
				}
				else{
					UtilManager.Log("error from " + i);
					return false;
				}
			}else if(str [i] == ';'){
				if(wait == ';'){
					wait = ':';
				}
				else{
					UtilManager.Log("error from " + i);
					return false;
				}
			}
			else{
				UtilManager.Log("error from " + i);
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Separators must cycle ':' then ',' then ';'. "1:2,3;" passes, while "1:2;" fails at index 3.
	/// </summary>
	private bool test3(string str)
	{
		char wait = ':';
		int len = str.Length;
		if (len == 0 || str [len - 1] != ';')
			return false;
		for (int i=0; i<len; ++i) {
			if ((str [i] >= '0' && str [i] <= '9') || str [i] == '.') {
				continue;
			}else if (str [i] == ':') {
				if(wait == ':'){
					wait = ',';
				}
				else{
					UtilManager.Log("error from " + i);
					return false;
				}
			}else if(str [i] == ','){
				if(wait == ','){
					wait = ';';
				}
				else{
					UtilManager.Log("error from " + i);
					return false;
				}
			}
			else if(str [i] == ';'){
				if(wait == ';'){
					wait = ':';
				}
				else{
					UtilManager.Log("error from " + i);
					return false;
				}
			}else{
				UtilManager.Log("error from " + i);
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Separators must cycle ':' ',' '!' ';', as in "1:2,3!4;".
	/// </summary>
	private bool test4(string str)
	{
		char wait = ':';
		int len = str.Length;
		if (len == 0 || str [len - 1] != ';')
			return false;
		for (int i=0; i<len; ++i) {
			if ((str [i] >= '0' && str [i] <= '9') || str [i] == '.'){
				continue;
			}			
			else if (str [i] == ':') {
				if(wait == ':'){
					wait = ',';
				}
				else{
					UtilManager.Log("error from " + i);
					return false;
				}
			}else if(str [i] == ','){
				if(wait == ','){
					wait = '!';
				}
				else{
					UtilManager.Log("error from " + i);
					return false;
				}
			}
			else if(str [i] == '!'){
				if(wait == '!'){
					wait = ';';
				}
				else{
					UtilManager.Log("error from " + i);
					return false;
				}
			}
			else if(str [i] == ';'){
				if(wait == ';'){
					wait = ':';
				}
				else{
					UtilManager.Log("error from " + i);
					return false;
				}
			}else{
				UtilManager.Log("error from " + i);
				return false;
			}
		}
		return true;
	}

	private bool HadChar(string str, char c)
	{
		for (int i=0; i<str.Length; ++i) {
			if (c == str [i]){
				return true;
			}
		}
		return false;
	}

	public void Update()
	{
		if(Input.GetKeyDown(KeyCode.Return))
		{
			string name = "XmlData/"+fileName_.label.text;
			UtilManager.Log("Return key was pressed, input name is "+name);
			// If no resource has this name, Load returns null and ToString throws.
			string xmlStr1 = Resources.Load(name).ToString();
			XmlDocument xmlDoc = new XmlDocument();
			// Keeps the parser from fetching external resources the XML refers to.
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(xmlStr1);
			XmlElement root = xmlDoc.DocumentElement;
			// The cast expects each child to be an element; a comment node here throws
			// InvalidCastException.
			XmlElement child = (XmlElement)root.FirstChild;
			int cur = 1;
			while(child != null){
				for(XmlElement child1 = (XmlElement)child.FirstChild; child1 != null; child1 = (XmlElement)(child1.NextSibling)){
					name = child1.InnerText;
					if(name.Length == 0 || (name[name.Length - 1] != ';' && name[name.Length - 1] != ','))
						continue;
					bool ok = false;
					// The order matters: '!' wins first, then ',' with ':'. Text ending in ','
					// that contains ':' reaches test3, which needs a final ';', so it is reported.
					if(HadChar(name, '!'))
					{
						ok = test4(name);
					}
					else if(HadChar(name, ',') && HadChar(name, ':'))
					{
						ok = test3(name);
					}
					else if(HadChar(name, ':'))
					{
						ok = test2(name);
					}
					else
					{
						ok = test1(name);
					}
					if(!ok)
					{
						UtilManager.Log("cur is " + cur);
						UtilManager.Log("name is " + child1.Name);
					}
				}
				child = (XmlElement)child.NextSibling;
				++cur;
			}
		}
	}
}
