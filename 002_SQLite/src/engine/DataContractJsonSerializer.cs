namespace engine
{
}
