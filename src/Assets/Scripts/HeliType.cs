// Index into HeliSettings' arrays: 0 top speed, 1 turning, 2 firing range, 3 dash damage.
public enum HeliType {fast, agile, gunner, heavy};
