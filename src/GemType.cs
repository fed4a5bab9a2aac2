public enum GemType { None, Red, Blue, Green, Yellow, Purple, Black }
