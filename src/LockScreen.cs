/// <summary>
/// One shared lock flag, made on first use; while it is set, keyMonitor passes on no keys.
/// </summary>
public class LockScreen {

	static LockScreen instance;

	public bool isLock = false;

	public static LockScreen getInstance(){
		if(instance == null){
			instance = new LockScreen();
		}
		return instance;
	}

	public void lockAll(){
		isLock = true;
	}

	public void unlockAll(){
		isLock = false;
	}
}
