// Stand-in for Boo.Lang's List, which NuGet does not serve: the Push and Pop that Warmbody calls.
namespace Boo.Lang {

public class List : System.Collections.Generic.List<object> {
	public void Push(object item) => Add(item);

	public object Pop(int index) {
		object item = this[index];
		RemoveAt(index);
		return item;
	}
}

}
