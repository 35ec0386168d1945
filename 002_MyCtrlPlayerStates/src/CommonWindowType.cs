public enum CommonWindowType
{
	NULL,
 
}
