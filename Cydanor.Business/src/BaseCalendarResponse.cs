namespace Cydanor.Business
{
}
